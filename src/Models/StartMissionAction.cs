/*
 * Starts a mission. The action carries the mission's condition progresses, and execution accepts
 * the target on the user's missions unless it has already started.
 */
using System.Collections.Generic;
using President.Models;

namespace President.Models
{
	[PresidentAction( ActionType.Mission_start ), NotSequencial]
	public class StartMissionAction : SingleTargetAction< MissionModel >
	{
		[SerializableField( "progresses" )]
		protected List< MissionConditionProgressModel > m_progresses;

		public StartMissionAction()
		{
		}

		public StartMissionAction( MissionModel model )
			: base( model )
		{
			this.m_progresses = model.progresses;
		}

		public override bool ExecuteImpl( UserModel user )
		{
			// With no mission collection the action succeeds without any effect.
			if( user.missions == null ) {
				return true;
			}
			var target = this.GetValue( user.missions );
			if( target.started ) {
				// A mission that has already started is reported as a failure rather than accepted
				// a second time.
				return false;
			}

			user.missions.Accept( target );
			return true;
		}
	}
}
