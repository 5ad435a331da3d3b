/*
 * Selects a capsule item in a friend's city. The constructor records the item id, the session self
 * id as the receiver and the session user id as the sender. Execution asks the friend social
 * manager to set the capsule for the inherited userId.
 */
using President.Models;
using President.Grid;
using President.Models.Defs;
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute( false ),
	PresidentAction( ActionType.Social_selectCapsule )]
	public class SocialCapsuleSelectAction : PresidentAction
	{
		[SerializableField( "itemId", "カプセルのID" )]
		int m_itemId;

		[SerializableField( "toUserId", "カプセルを受け取る町の所有者のID" )]
		int m_toUserId;

		[SerializableField( "fromUserId", "カプセルを送った訪問者のID" )]
		int m_fromUserId;

		public SocialCapsuleSelectAction()
		{
		}

		public SocialCapsuleSelectAction( int itemId )
		{
			m_itemId = itemId;
			m_toUserId = Session.current.self.id;
			m_fromUserId = Session.current.user.id;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			// One of the item is removed from the session user's stock only when SetCapsule
			// returns true, so a rejected selection consumes nothing.
			if( SingletonBehaviour< FriendSocialManager >.Instance.SetCapsule( userId, m_itemId ) ) {
				Session.current.user.items.Sub( Def< ItemDef >.Get( m_itemId ), 1 );
			}
			return true;
		}
	}
}
