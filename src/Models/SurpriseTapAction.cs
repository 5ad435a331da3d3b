/*
 * Reports taps on a surprise object. The action carries the event id, the host id and this
 * sender's tap count, plus a total count marked OverwriteField. Execution hands the inherited
 * userId and that total count, not the local count, to the session's surprise object.
 */
using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[ PresidentAction( ActionType.Surprise_tap ), NotSequencial, FriendSocialActionAttibute( false ), NotNeedSenderObject]
	public class SurpriseTapAction : PresidentAction
	{
		[SerializableField( "userSurpriseId", "開催されているサプライズイベントのID" )]
		protected int m_userSurpriseId;

		[SerializableField( "toUserId", "サプライズイベントを開催しているユーザーのID" )]
		protected int m_toUserId;

		[SerializableField( "count", "タップした回数" )]
		protected int m_count;

		/// <summary>
		/// The constructor does not set this, so a locally built instance holds 0 here unless the
		/// field is assigned.
		/// </summary>
		[SerializableField( "totalCount", "総タップ回数" ), OverwriteField]
		protected int m_totalCount;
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
		/// タップした回数
		/// </summary>
		public int count {
			get {
				return m_count;
			}
		}

		/// <summary>
		/// 総タップ回数
		/// </summary>
		public int totalCount {
			get {
				return m_totalCount;
			}
		}

		public SurpriseTapAction()
		{
		}

		public SurpriseTapAction( int userSurpriseId, int toUserId, int count )
		{
			m_userSurpriseId = userSurpriseId;
			m_toUserId = toUserId;
			m_count = count;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			var surpriseObject = this.currentSession.surpriseObject;

			// When the session has no surprise object, the tap is ignored but still reported as
			// successful.
			if( surpriseObject != null ) {
				surpriseObject.OnAction( userId, totalCount );
			}
			return true;
		}
	}
}
