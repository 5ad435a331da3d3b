/*
 * Request to /users/show-friend that posts userId and visitAreaId, with FriendLoginModel as its
 * response type. It has no constructor arguments, so both values are set through the properties.
 */
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// A friend's city, for a visit.
	/// </summary>
	[EntryPoint("/users/show-friend")]
	public class ShowFriend : Api<FriendLoginModel>
	{
		[PostParam("userId")]
		protected int m_userId;

		[PostParam("visitAreaId")]
		protected int m_visitAreaId;

		public int userId { get { return m_userId; } set { m_userId = value; } }
		public int visitAreaId { get { return m_visitAreaId; } set { m_visitAreaId = value; } }
	}
}
