/*
 * Runs FinishMissionAction for a mission unless the model is already marked finished; in that case
 * nothing is built or executed.
 */
using President.Models;

namespace President.Models
{
	static internal class FinishMissionActionExtensions
	{
		public static void FinishMission( this IHasUserExecutor user, MissionModel model )
		{
			if( model.finished ) {
				return;
			}
			var action = new FinishMissionAction( model );
			UserActionExecutions.Execute( user, action );
		}
	}
}
