/*
 * Sells a building or cancels its placement. It credits the building's coin when IsManageable
 * allows, deletes the building and removes it from the user's buildings, and the class is marked
 * obsolete.
 */
using UnityEngine;
using President.Models;

namespace President.Models
{
	// 建物情報削除アクション（売却、配置キャンセル）
	[System.Obsolete]
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_delete)]
	public class BuildingDeleteAction : BuildingAction
	{
		public BuildingDeleteAction()
		{
			
		}
		
		public BuildingDeleteAction( BuildingModel building ) : base( building )
		{
			
		}
		
		#region override
		
		public override bool PrepareImpl( UserModel context )
		{
			return false;
		}
		
		public override bool ExecuteImpl( UserModel user )
		{
			var building = GetValue( user.buildings );
			if ( IsManageable( user ) )
			{
				// GetCoin is read before Delete and Remove run, while the building is still in
				// place.
				user.coin += building.GetCoin();
			}
			
			building.Delete();
			user.buildings.Remove( building );
			currentSession.SetDirty();

			return true;
		}
		#endregion
	}
	
	static class BuildingDeleteActionExtensions
	{
		/// <summary>
		/// Sale and Cancel build identical actions; nothing in the serialized data tells them
		/// apart.
		/// </summary>
		public static BuildingDeleteAction Sale( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new BuildingDeleteAction( model );
			return UserActionExecutions.Execute( user, action );
		}
	
		public static BuildingDeleteAction Cancel( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new BuildingDeleteAction( model );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
