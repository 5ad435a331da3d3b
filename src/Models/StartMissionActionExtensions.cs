/*
 * Builds a StartMissionAction from the mission, which takes its current progresses, and executes
 * it.
 */
using President.Models;

namespace President.Models
{
	static internal class StartMissionActionExtensions
	{
		public static StartMissionAction StartMission( this IHasUserExecutor user, MissionModel mission )
		{
			var action = new StartMissionAction( mission );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
