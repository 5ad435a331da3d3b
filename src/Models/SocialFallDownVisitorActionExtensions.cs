/*
 * Builds a SocialFallDownAction for the given visitor's model id, executes it, and returns the
 * executed action to the caller.
 */
using President.Models;
using President.Grid;

namespace President.Models
{
	static internal class SocialFallDownVisitorActionExtensions
	{
		public static SocialFallDownAction FallDownVisitor( this IHasUserExecutor user, Visitor v )
		{
			var action = new SocialFallDownAction( v.model.id );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
