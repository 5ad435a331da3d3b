using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Starts an attack: on the given user, or on one the server picks when it is 0. retryCount
	/// is how many attacks were started before in a row. The answer is the city's owner.
	/// </summary>
	[EntryPoint("/attack-plays/entry")]
	public class AttackEntry : Api<UserRelationshipModel>
	{
		[PostParam("targetUserId")]
		protected int m_targetUserId;

		[PostParam("retryCount")]
		protected int m_retryCount;

		public AttackEntry(int targetUserId, int retryCount)
		{
			m_targetUserId = targetUserId;
			m_retryCount = retryCount;
		}
	}
}
