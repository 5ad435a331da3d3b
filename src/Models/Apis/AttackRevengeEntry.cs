using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Starts an attack back on a user who attacked the player.
	/// </summary>
	[EntryPoint("/attack-plays/revenge-entry")]
	public class AttackRevengeEntry : Api<UserRelationshipModel>
	{
		[PostParam("userId")]
		protected int m_userId;

		public AttackRevengeEntry(int userId)
		{
			m_userId = userId;
		}
	}
}
