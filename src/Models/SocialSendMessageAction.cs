/*
 * Carries a chat message in a social or multiplayer session: the speaker's team id, the speaker's
 * user id, the message text, a finish flag and the city owner's id. Execution forwards the id,
 * text and flag to UpdateMessage on the friend social manager. The exception is multiplayer, where
 * the message is skipped if the session's own user is neither the same user nor on the same team
 * as the context.
 */
using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute( false ),
	MultiPlayAction( true ),
	PresidentAction( ActionType.Social_sendMessage )]
	public class SocialSendMessageAction : PresidentAction
	{
		[Optional, SerializableField( "ownerUserId", "街の所有者ID" )]
		int m_ownerId;
		public int ownerId {
			get {
				return this.m_ownerId;
			}
			set {
				this.m_ownerId = value;
			}
		}

		[Optional, SerializableField( "teamId", "発言者のチームID" )]
		int m_teamId;
		public int teamId {
			get {
				return this.m_teamId;
			}
			set {
				this.m_teamId = value;
			}
		}

		[SerializableField( "id", "発言者のユーザーID" )]
		int m_id;
		public int id {
			get {
				return this.m_id;
			}
			set {
				this.m_id = value;
			}
		}

		[OverwriteField, SerializableField( "message" )]
		string m_message;
		public string message {
			get {
				return this.m_message;
			}
			set {
				this.m_message = value;
			}
		}


		[SerializableField( "finish" ), Optional]
		bool m_finish;

		public SocialSendMessageAction()
		{
		}

		/// <summary>
		/// The owner id is always set to the session self id at construction, whatever the
		/// arguments are; finish defaults to false.
		/// </summary>
		public SocialSendMessageAction( int teamId, int id, string message, bool finish = false )
		{
			this.m_teamId = teamId;
			this.id = id;
			this.message = message;
			this.m_finish = finish;
			this.ownerId = Session.current.self.id;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			// Example: in a multiplayer session, a message whose context is on another team
			// returns true without being shown; outside multiplayer every message is forwarded.
			if( this.currentSession.isMulti && !this.currentSession.self.IsSameUserOrTeam( context ) ) {
				return true;
			}

			SingletonBehaviour< FriendSocialManager >.Instance.UpdateMessage( this.id, this.message, this.m_finish );

			return true;
		}
	}
}
