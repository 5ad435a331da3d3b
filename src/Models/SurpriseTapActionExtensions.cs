/*
 * Builds a SurpriseTapAction from the event id, host id and tap count, and executes it for this
 * user.
 */
namespace President.Models
{
	static internal class SurpriseTapActionExtensions
	{
		public static SurpriseTapAction SurpriseObjectTapped( this IHasUserExecutor user, int userSurpriseId, int toUserId, int count )
		{
			var action = new SurpriseTapAction( userSurpriseId, toUserId, count );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
