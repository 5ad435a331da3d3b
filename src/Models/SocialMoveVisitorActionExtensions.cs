/*
 * Builds a SocialMoveVisitorAction from a visitor id and a target building and executes it; a null
 * target fails in the action's constructor when its hash is read.
 */
using President.Models;
using President.Grid;

namespace President.Models
{
	static internal class SocialMoveVisitorActionExtensions
	{
		public static SocialMoveVisitorAction MoveVisitorTo( this IHasUserExecutor user, int visitoId, BuildingModel target )
		{
			var action = new SocialMoveVisitorAction( visitoId, target );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
