using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute( true ),
	PresidentAction( ActionType.Social_mobTap ),
	NotSequencial]
	public class SocialFallDownAction : PresidentAction
	{
		[SerializableField( "toUserId", "転ばせられるユーザーのID" )]
		int m_falldownUserId;

		public SocialFallDownAction()
		{
		}

		public SocialFallDownAction( int targetId )
		{
			m_falldownUserId = targetId;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			// The returned visitor is null when the id no longer belongs to a
			// current visitor.
			var visitor = SingletonBehaviour< FriendSocialManager >.Instance.GetVisitor( m_falldownUserId );

			// A missing visitor or one that can't move is left alone, yet the action still succeeds.
			if( visitor == null || !visitor.isMovable ) {
				return true;
			}

			visitor.stateManager.Enter< VisitorFallDown >();

			return true;
		}
	}
}
