/*
 * Decides when to send UpdateLastPeopleAction. Population is compared in whole multiples of
 * updatePeopleUnit, and the action runs only when the current count has reached a higher multiple
 * than the stored one.
 */
using UnityEngine;
using System.Diagnostics;
using President.Models;
using President.Models.Defs;
using President.Grid;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace President.Models
{
	static internal class UpdateLastPeopleExtensions
	{
		static private Logger logger = new Logger( "president.models.level_up_action_extensions" );

		public static bool ShouldUpdatePeople( this UserModel user )
		{
			var unit = ConstantsDef.Instance.updatePeopleUnit;
			// This is integer division. Example with unit 100 and lastPeople 250: current 299
			// gives 2 against 2, so no update; current 300 gives 3 > 2, so it updates. A unit of 0
			// throws DivideByZeroException.
			var updated = user.area.lastPeople / unit;
			var current = user.population.currentPeople / unit;

			return current > updated;
		}

		public static UpdateLastPeopleAction TryUpdatePeople( this UserModel user )
		{
			if( user.ShouldUpdatePeople() ) {
				return UserActionExecutions.Execute( user, new UpdateLastPeopleAction( user.population.currentPeople ) );
			}
			return null;
		}
	}
}
