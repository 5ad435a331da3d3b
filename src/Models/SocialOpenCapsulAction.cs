/*
 * Opens the capsule carried by a visitor. The action names the visitor by id and holds a reward
 * field marked OverwriteField. Execution puts the visitor into the capsule-opening state and
 * starts the opening with the inherited userId, the visitor id and that reward.
 */
using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute( false ),
	PresidentAction( ActionType.Social_openCapsule )]
	public class SocialOpenCapsulAction : PresidentAction
	{
		[SerializableField( "fromUserId", "開かれたVisitorのID" )]
		int m_visitorId;
		[SerializableField( "reward", "報酬" ), OverwriteField]
		protected Reward m_reward;

		public SocialOpenCapsulAction()
		{
		}

		public SocialOpenCapsulAction( int visitorId )
		{
			m_visitorId = visitorId;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			var ofVisitor = SingletonBehaviour< FriendSocialManager >.Instance.GetVisitor( m_visitorId );
			// An unknown visitor is skipped, and the action still succeeds.
			if( ofVisitor != null ) {
				var state = ofVisitor.State().Enter< VisitorOpenCapsule >();
				state.StartOpen( this.userId, m_visitorId, m_reward );
			}

			return true;
		}
	}
}
