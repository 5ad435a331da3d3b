/*
 * Builds a SurpriseOpenAction for the event id and host id and executes it.
 */
namespace President.Models
{
	static internal class SurpriseOpenActionExtensions
	{
		public static SurpriseOpenAction OnOpenSurprise( this IHasUserExecutor user, int userSurpriseId, int toUserId )
		{
			var action = new SurpriseOpenAction( userSurpriseId, toUserId );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
