/*
 * Sends the begin-writing notice only when the user's executor is a SocialActionExecutor; for any
 * other executor nothing runs and null is returned.
 */
using President.Networking;

namespace President.Models
{
	static internal class SocialBeginWriteMessageExtensions
	{
		public static SocialBeginWriteMessage NotifyBeginWriteMessage( this IHasUserExecutor user )
		{
			var action = new SocialBeginWriteMessage();

			if( user.executor is SocialActionExecutor ) {
				return UserActionExecutions.Execute( user, action );
			}
			return null;
		}
	}
}
