/*
 * Completes a building promotion that is not a level-up. The building's promotion is finished,
 * missions and deck trackers are told about it, and on compatible versions the event-panel lottery
 * runs inside the action. FinishImpl then reports the promoted parameter to session events.
 * PromoteComplete chooses between this action and FinishLevelUpBuildingAction.
 */
using UnityEngine;

namespace President.Models
{
	[PresidentAction(ActionType.Building_completePromote)]
	[MultiPlayAction(false)]
	public class FinishPromotionBuildingAction : BuildingAction
	{
		public FinishPromotionBuildingAction() : base() {}
		public FinishPromotionBuildingAction(BuildingModel building)
			: base(building)
		{}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = this.GetValue(user.buildings);
			// PromotionComplete returns the material buildings, and these are passed on to every
			// tracker below.
			var materials = user.buildings.PromotionComplete(user, building);
			if(user.missions != null)
				user.missions.PromoteBuilding(building.def);
			currentSession.SetDirty();
			
			if(VersionContext.IsCompatibleWith(App.VersionNumber.ChangeEventPanelLotteryPoint) && IsManageable(user)) {
				foreach(var action in Session.current.LotteryEventPanel().NotNull()) {
					user.Execute(action);
				}
			}
			ManipulateDeck(()=>{
				foreach(var tracker in currentSession.trackers) {
					tracker.Promote(building, materials);
				}
			});

			return true;
		}

		public override bool FinishImpl(UserModel user)
		{
			var model = this.GetValue(user.buildings);
			
			if(user.session.events != null)
			{
				user.session.events.PromoteBuilding(model.buildingParam);
			}
			
			return base.FinishImpl(user);
		}
	}
	
	internal static class FinishPromotionBuildingActionExtensions
	{
		public static PresidentAction PromoteComplete(this IHasUserExecutor user, BuildingModel model)
		{
			PresidentAction action = null;
			// Level-up promotions are sent to their own action type.
			if(model.promotion is LevelUpPromotionModel)
			{
				action = new FinishLevelUpBuildingAction(model);
			}
			else
			{
				action = new FinishPromotionBuildingAction(model);
			}
			return user.Execute(action);
		}
	}
}
