/*
 * Completes a surprise event. The action names the event by its id and by the hosting user's id,
 * and holds an expiry time and a reward array, both marked OverwriteField. Execution passes the
 * expiry and the rewards to the session's OnCompleteSurprise and always succeeds. The public
 * properties are read-only views of these fields.
 */
using System;
using President.Models;
using President.Grid;
using President.Networking;


namespace President.Models
{
	[ FriendSocialActionAttibute( false ), PresidentAction( ActionType.Surprise_complete ), NotNeedSenderObject]
	public class SurpriseCompleteAction : PresidentAction
	{
		// =============================================
		// protected member
		// =============================================


		[SerializableField( "userSurpriseId", "開催されているサプライズイベントのID" )]
		protected int m_userSurpriseId;

		[SerializableField( "toUserId", "サプライズイベントを開催しているユーザーのID" )]
		protected int m_toUserId;

		[SerializableField( "expire", "宝箱が消える時間" ), OverwriteField]
		protected DateTime m_expire;

		[SerializableField( "rewards", "開けた時のリワード" ), TemporaryOptional, OverwriteField]
		protected Reward[] m_rewards;


		// =============================================
		// public member
		// =============================================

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
		/// 宝箱が消える時間
		/// </summary>
		public DateTime expire {
			get {
				return m_expire;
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

		public SurpriseCompleteAction()
		{
		}

		/// <summary>
		/// Sets only the two ids. The expiry and the rewards keep their defaults, DateTime.MinValue
		/// and null, unless they are assigned before execution.
		/// </summary>
		public SurpriseCompleteAction( int userSurpriseId, int toUserId )
		{
			m_userSurpriseId = userSurpriseId;
			m_toUserId = toUserId;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			// The values are read through the properties, so the session receives whatever the
			// fields hold at the moment of execution.
			currentSession.OnCompleteSurprise( expire, rewards );
			return true;
		}
	}
}
