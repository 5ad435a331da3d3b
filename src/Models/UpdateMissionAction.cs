/*
 * Sends a mission's condition progresses. Construction takes the mission's progress list, and
 * execution resolves the target mission and passes that list to UpdateCondition.
 */
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.Models
{
	[PresidentAction( ActionType.Mission_update ), NotSequencial]
	public class UpdateMissionAction : SingleTargetAction< MissionModel >
	{
		[SerializableField( "progresses" )]
		protected List< MissionConditionProgressModel > m_progresses;

		public UpdateMissionAction()
		{
		}

		public UpdateMissionAction( MissionModel model )
			: base( model )
		{
			m_progresses = model.progresses;
		}

		public override bool ExecuteImpl( UserModel user )
		{
			// With no mission collection the update is dropped but still counts as a success.
			if( user.missions == null ) {
				return true;
			}
			var target = this.GetValue( user.missions );
			user.missions.UpdateCondition( target, m_progresses );
			return true;
		}
	}
}
