/*
 * Completes a promotion at once for gold. PrepareImpl charges the stored gold, then ExecuteImpl
 * does the same completion work as FinishPromotionBuildingAction. PromoteCompleteNow chooses
 * between this action and the level-up gold variant. On versions older than
 * ChangeEventPanelLotteryPoint, it runs the event-panel lottery after the action instead of inside
 * it.
 */
using System;

namespace President.Models
{
	[PresidentAction(ActionType.Building_completePromoteWithGold)]
	[MultiPlayAction(true)]
	public class FinishPromotionBuildingNowAction : BuildingAction
	{
		[SerializableField("gold")]
		protected int m_gold;

		public FinishPromotionBuildingNowAction() : base() {}
		public FinishPromotionBuildingNowAction(BuildingModel building, PriceModel price)
			: base(building)
		{
			// Only the gold part of the price is kept, cast to int. The price property rebuilds a
			// gold-only PriceModel from it, so 30 gold becomes PriceModel(0, 30, 0).
			m_gold = (int)price.gold;
		}

		protected PriceModel price
		{
			get
			{
				return new PriceModel(0, this.m_gold, 0);
			}
		}
		
		public override bool PrepareImpl(UserModel context)
		{
			if(IsManageable(context))
				context.Pay(price);
			
			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = this.GetValue(user.buildings);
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

	internal static class FinishPromotionBuildingNowActionExtensions
	{
		public static PresidentAction PromoteCompleteNow(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			PresidentAction action = null;
			if(model.promotion is LevelUpPromotionModel)
			{
				action = new FinishLevelUpBuildingWithGoldAction(model, (int)price.gold);
			}
			else
			{
				action = new FinishPromotionBuildingNowAction(model, price);
			}

			user.Execute(action);

			// This check is the negation of the version check in ExecuteImpl. On the
			// FinishPromotionBuildingNowAction path, lottery actions come from here on older
			// versions and from ExecuteImpl on newer ones, never from both.
			if(!VersionContext.IsCompatibleWith(App.VersionNumber.ChangeEventPanelLotteryPoint)) {
				foreach(var lotteryAction in Session.current.LotteryEventPanel()) {
					user.Execute(lotteryAction);
				}
			}

			// Returns the constructed action, not the result of Execute.
			return action;
		}
	}
}
