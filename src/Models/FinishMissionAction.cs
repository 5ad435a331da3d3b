/*
 * Completes a mission. Execution flags the target finished, calls Finish and then GetReward on the
 * user's missions, adds one notice for each BuildingReward among the definition's rewards, and
 * marks the user dirty.
 */
using President.Models;

namespace President.Models
{
	[PresidentAction( ActionType.Mission_complete ), NotSequencial]
	public class FinishMissionAction : SingleTargetAction< MissionModel >
	{
		public FinishMissionAction()
		{
		}

		public FinishMissionAction( MissionModel model )
			: base( model )
		{
		}

		public override bool ExecuteImpl( UserModel user )
		{
			// With no mission collection the action does nothing but still succeeds.
			if( user.missions == null ) {
				return true;
			}
			var target = this.GetValue( user.missions );
			target.finished = true;
			user.missions.Finish( target );
			user.missions.GetReward( target );
			
			// Example: rewards of coin, building and building raise user.notice by 2.
			int count = 0;
			foreach( var reward in target.def.rewards ) {
				if( reward is BuildingReward ) {
					count++;
				}
			}
			user.notice += count;
			user.SetDirty();

			return true;
		}
	}
}
