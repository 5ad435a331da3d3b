/*
 * Plays a thank-you effect on a visitor. Execution finds the session visitor whose model id
 * matches the target, or uses the session's own visitor when the target is the session user, and
 * calls ThankYouEffect if a visitor was found.
 */
using System.Linq;
using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute( false ),
	PresidentAction( ActionType.Social_thankYou )]
	public class SocialThankYouAction : PresidentAction
	{
		[SerializableField( "targetUserId", "センキュー対象ユーザーID" )]
		int m_targetUserId;

		public SocialThankYouAction()
		{
		}

		public SocialThankYouAction( int target )
		{
			m_targetUserId = target;
		}

		public override bool ExecuteImpl( UserModel user )
		{
			var target = currentSession.visitors.Where( x => x.model.id == m_targetUserId ).FirstOrDefault();

			// This check runs after the search and overrides its result, so the session user's id
			// always resolves to myVisitor.
			if( currentSession.user.id == m_targetUserId ) {
				target = currentSession.myVisitor;
			}

			if( target != null ) {
				target.ThankYouEffect();
			}

			return true;
		}
	}
}
