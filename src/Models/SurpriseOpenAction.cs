/*
 * Opens a surprise event's reward. Like the completion action, it names the event and its host by
 * id, and it holds a reward array marked OverwriteField. Execution passes that array to the
 * session's OnOpenSurprise. Construction sets only the two ids, so a locally built instance has
 * null rewards until something assigns them.
 */
using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[ PresidentAction( ActionType.Surprise_open ), FriendSocialActionAttibute( false ), NotNeedSenderObject]
	public class SurpriseOpenAction : PresidentAction
	{
		[SerializableField( "userSurpriseId", "開催されているサプライズイベントのID" )]
		protected int m_userSurpriseId;

		[SerializableField( "toUserId", "サプライズイベントを開催しているユーザーのID" )]
		protected int m_toUserId;

		[OverwriteField, SerializableField( "rewards", "開けた時のリワード" )]
		protected Reward[] m_rewards;

		/// <summary>
		/// 開催されているサプライズイベントのID
		/// </summary>
		public int userSurpriseId {
			get {
				return m_userSurpriseId;
			}
		}

		/// <summary>
		/// サプライズイベントを開催しているユーザーのID
		/// </summary>
		public int toUserId {
			get {
				return m_toUserId;
			}
		}

		/// <summary>
		/// 開けた時のリワード
		/// </summary>
		public Reward[] rewards {
			get {
				return m_rewards;
			}
		}

		public SurpriseOpenAction()
		{
		}

		public SurpriseOpenAction( int userSurpriseId, int toUserId )
		{
			m_userSurpriseId = userSurpriseId;
			m_toUserId = toUserId;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			// Always returns true, whatever OnOpenSurprise does with the rewards.
			currentSession.OnOpenSurprise( rewards );

			return true;
		}
	}
}
