/*
 * Builds a SocialCapsuleSelectAction for the chosen item id and runs it through
 * UserActionExecutions for this user.
 */
using President.Models;
using President.Grid;

namespace President.Models
{
	static internal class SocialCapsuleSelectActionExtensions
	{
		public static SocialCapsuleSelectAction SelectCapsule( this IHasUserExecutor user, int itemId )
		{
			var action = new SocialCapsuleSelectAction( itemId );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
