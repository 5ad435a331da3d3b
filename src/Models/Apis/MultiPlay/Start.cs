/*
 * Shows a multi area by id, sending a gold amount.
 */
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	[EntryPoint("/user-multi-areas/show")]
	public class Start : Api<MultiLoginModel>
	{
		[PostParam("gold")]
		protected int m_gold;

		[PostParam("multiAreaId")]
		protected int m_multiAreaId;

		public Start(int multiAreaId, int gold)
		{
			m_gold = gold;
			m_multiAreaId = multiAreaId;
		}


		/// <summary>
		/// Like Login, this request asks for forced time adjustment.
		/// </summary>
		public override bool forceAdjustTime
		{
			get
			{
				return true;
			}
		}
	}
}
