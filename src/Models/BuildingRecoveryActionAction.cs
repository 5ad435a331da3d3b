/*
 * Restores a broken-down building: PrepareImpl locks it and ExecuteImpl calls Recovery inside a
 * modify scope. In the user's own city outside multiplayer, DontManipulateVersion returns true and
 * SyncImpl reports success directly instead of running the base sync.
 */
using UnityEngine;
using President.Models;

namespace President.Models
{
	// 壊れた設備を修理する
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Attacker_buildingRecovery,"機能停止した建物がリカバリする(HPを回復する)")]
	public class AttackerBuildingRecoveryAction : BuildingAction
	{
		public AttackerBuildingRecoveryAction()
		{
			
		}
		
		public AttackerBuildingRecoveryAction( BuildingModel building ) : base( building )
		{
		}

		/// <summary>
		/// Uses the same condition as SyncImpl, so the two must be changed together to keep version
		/// handling and sync consistent.
		/// </summary>
		protected override bool DontManipulateVersion()
		{
			return Session.current.isMyCity && !Session.current.isMulti;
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
				building.Recovery();
			}
			currentSession.SetDirty();

			return true;
		}
		
		public override void SyncImpl( UserModel user )
		{
			if ( Session.current.isMyCity && !Session.current.isMulti )
			{
				SuccessSync();
			}
			else
			{
				base.SyncImpl( user );
			}
		}
		#endregion
	}
	
	static class AttackerBuildingRecoveryActionActionExtensions
	{
		public static AttackerBuildingRecoveryAction RecoveryBuilding( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new AttackerBuildingRecoveryAction( model );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
