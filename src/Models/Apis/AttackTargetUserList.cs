using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Users who can be attacked.
	/// </summary>
	[EntryPoint("/user-friends/attack-target")]
	public class AttackTargetUserList : Api<UserMinListModel>
	{
		[PostParam("tutorial")]
		protected int m_isTutorial;

		public int isTutorial { get { return m_isTutorial; } set { m_isTutorial = value; } }
	}
}
