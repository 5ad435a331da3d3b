/*
 * Marks a building as left through the user's buildings collection. PrepareImpl locks the building
 * before deferring to the base preparation, and ExecuteImpl calls Left and marks the session
 * dirty. LeftBuilding creates and runs the action.
 */
using UnityEngine;
using President.Models;

namespace President.Models
{
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_left)]
	public class BuildingLeftAction : BuildingAction
	{
		public BuildingLeftAction()
		{
			
		}
		
		public BuildingLeftAction( BuildingModel building ) : base( building )
		{
			
		}
		
		#region override
		
		public override bool PrepareImpl( UserModel user )
		{
			// The building is resolved from the acting user's buildings in both preparation and
			// execution.
			var building = GetValue( user.buildings );
			Lock( building );
			return base.PrepareImpl( user );
		}
		
		public override bool ExecuteImpl( UserModel user )
		{
			var building = GetValue( user.buildings );
			user.buildings.Left( building );
			currentSession.SetDirty();

			return true;
		}
		#endregion
	}
	
	static class BuildingLeftActionExtensions
	{
		public static BuildingLeftAction LeftBuilding( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new BuildingLeftAction( model );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
