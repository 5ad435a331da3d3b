/*
 * Puts a building out of action. The constructor generates a fresh ability hash and PrepareImpl
 * locks the building. ExecuteImpl calls Breakdown with the action time and that hash inside a
 * modify scope. BreakdownBuilding, which the report action also calls, builds and runs it.
 */
using UnityEngine;
using President.Models;

namespace President.Models
{
	// 設備が壊れる(故障する)ことを表すアクション
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Attacker_buildingBreakdown,"建物が機能停止になる")]
	public class AttackerBuildingBreakdownAction : BuildingAction
	{
		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public AttackerBuildingBreakdownAction()
		{
			
		}
		
		public AttackerBuildingBreakdownAction( BuildingModel building ) : base( building )
		{
			// Generated once and serialized, so every side executing the action passes the same
			// hash to Breakdown.
			m_abilityHash = HashGenerator.defaultGenerator.Generate();
		}
		
		#region override
		public override bool PrepareImpl( UserModel user )
		{
			var building = GetValue( user.buildings );
			Lock( building );
			return true;
		}
		
		public override bool ExecuteImpl( UserModel user )
		{
			var building = GetValue( user.buildings );
			using( var m = user.buildings.Modify( building, true ) )
			{
				building.Breakdown( time, m_abilityHash );
			}
			currentSession.SetDirty();
			return true;
		}
		#endregion
	}


	static class BuildingBreakdownActionActionExtensions
	{
		public static AttackerBuildingBreakdownAction BreakdownBuilding( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new AttackerBuildingBreakdownAction( model );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
