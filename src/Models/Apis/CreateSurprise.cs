/*
 * Starts a surprise: the surprise ID, 1 unless the constructor or the surpriseId property says
 * otherwise, is posted as surpriseId and the reply is read as a SurpriseModel.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// サプライズ
	/// </summary>
	[EntryPoint("/surprise/create", "サプライズを作成する")]
	public class CreateSurprise : Api<SurpriseModel>
	{
		//サプライズのID
		[PostParam("surpriseId")]
		protected int m_surpriseId;
		
		public CreateSurprise(int id = 1)
		{
			m_surpriseId = id;
		}

		public int surpriseId
		{
			get {
				return m_surpriseId;
			}
			set {
				m_surpriseId = value;
			}
		}
	}
}
