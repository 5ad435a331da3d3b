/*
 * Provides UpdateMission, which wraps a mission's current progresses in an UpdateMissionAction,
 * executes it through UserActionExecutions and returns the executed action.
 */
using UnityEngine;
using System.Diagnostics;
using President.Models;
using President.Models.Defs;
using President.Grid;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace President.Models
{
	static internal class UpdateMissionActionExtensions
	{
		public static UpdateMissionAction UpdateMission( this IHasUserExecutor user, MissionModel mission )
		{
			var action = new UpdateMissionAction( mission );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
