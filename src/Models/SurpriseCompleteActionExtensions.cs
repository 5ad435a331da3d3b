/*
 * Builds a SurpriseCompleteAction from the event id and the host user id and executes it for this
 * user.
 */
namespace President.Models
{
	static internal class SurpriseCompleteActionExtensions
	{
		public static SurpriseCompleteAction OnCompleteSurprise( this IHasUserExecutor user, int userSurpriseId, int toUserId )
		{
			var action = new SurpriseCompleteAction( userSurpriseId, toUserId );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
