/*
 * Sends the end-writing notice only through a SocialActionExecutor; with any other executor the
 * action is discarded and null is returned.
 */
using President.Networking;

namespace President.Models
{
	static internal class SocialEndWriteMessageExtensions
	{
		public static SocialEndWriteMessage NotifyEndWriteMessage( this IHasUserExecutor user )
		{
			var action = new SocialEndWriteMessage();

			if( user.executor is SocialActionExecutor ) {
				return UserActionExecutions.Execute( user, action );
			}
			return null;
		}
	}
}
