/*
 * Sends a thank-you toward the given user id, but only through a SocialActionExecutor; any other
 * executor gets null and no action is executed.
 */
using President.Models;
using President.Networking;

namespace President.Models
{
	static internal class SocialThankYouActionExtensions
	{
		public static SocialThankYouAction VisitorThankYou( this IHasUserExecutor user, int target )
		{
			var action = new SocialThankYouAction( target );

			if( user.executor is SocialActionExecutor ) {
				return UserActionExecutions.Execute( user, action );
			}
			return null;
		}
	}
}
