/*
 * Request to the /user-present/accept entry point that posts the present's id as userPresentId,
 * with AcceptModel as its response type.
 */
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Takes one present.
	/// </summary>
	[EntryPoint("/user-present/accept")]
	public class AcceptPresent : Api<AcceptModel>
	{
		[PostParam("userPresentId")]
		protected int m_userPresentId;

		public AcceptPresent(int userPresentId)
		{
			m_userPresentId = userPresentId;
		}
	}
}
