/*
 * Builds a SurpriseSendAction for the given event id and executes it.
 */
namespace President.Models
{
	static internal class SurpriseSendActionExtensions
	{
		public static SurpriseSendAction SurpriseSendActionTapped( this IHasUserExecutor user, int userSurpriseId )
		{
			var action = new SurpriseSendAction( userSurpriseId );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
