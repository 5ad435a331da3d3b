/*
 * Records a surprise event by its id alone. Execution changes no local state and always succeeds,
 * so the event id is all the action hands to its executor.
 */
using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[ PresidentAction( ActionType.Surprise_send ), FriendSocialActionAttibute( false ), NotNeedSenderObject]
	public class SurpriseSendAction : PresidentAction
	{
		[SerializableField( "userSurpriseId", "開催されているサプライズイベントのID" )]
		protected int m_userSurpriseId;

		/// <summary>
		/// 開催されているサプライズイベントのID
		/// </summary>
		public int userSurpriseId {
			get {
				return m_userSurpriseId;
			}
		}

		public SurpriseSendAction()
		{
		}

		public SurpriseSendAction( int userSurpriseId )
		{
			m_userSurpriseId = userSurpriseId;
		}

		/// <summary>
		/// Does no local work and returns true for any event id.
		/// </summary>
		public override bool ExecuteImpl( UserModel context )
		{
			return true;
		}
	}
}
