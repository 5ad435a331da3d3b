/*
 * Starts a hunt: the hunt ID, 1 unless the constructor or the huntId property says otherwise, is
 * posted as huntId and the reply is read as a HuntingModel.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// ハント
	/// </summary>
	[EntryPoint("/hunt/create", "ハントを作成する")]
	public class CreateHunt : Api<HuntingModel>
	{
		//ハントのID
		[PostParam("huntId")]
		protected int m_huntId;
		
		public CreateHunt(int id = 1)
		{
			m_huntId = id;
		}

		public int huntId
		{
			get {
				return m_huntId;
			}
			set {
				m_huntId = value;
			}
		}
	}
}
