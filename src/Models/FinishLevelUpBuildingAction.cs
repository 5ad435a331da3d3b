/*
 * Level-up completion. ExecuteImpl applies PromotionComplete inside a Modify scope, runs the event
 * panel lottery when the version is compatible and the user is manageable, and tells each deck
 * tracker about the promotion. FinishImpl reports the building's parameter to the session events.
 * The gold subclass charges its gold in PrepareImpl before the base preparation.
 */
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Ends a level-up: the building takes its next level. A level-up uses no materials.
	/// </summary>
	[PresidentAction(ActionType.Building_completeLevelUp)]
	[MultiPlayAction(false)]
	public class FinishLevelUpBuildingAction : BuildingAction
	{
		public FinishLevelUpBuildingAction() : base() {}
		public FinishLevelUpBuildingAction(BuildingModel building)
			: base(building)
		{}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			using(user.buildings.Modify(building))
			{
				// PromotionComplete runs inside a Modify scope, so the change is made through the
				// buildings collection.
				building.PromotionComplete(user);
			}
			currentSession.SetDirty();

			if(VersionContext.IsCompatibleWith(App.VersionNumber.ChangeEventPanelLotteryPoint) && IsManageable(user)) {
				// Each action the lottery yields is executed on the same user.
				foreach(var action in Session.current.LotteryEventPanel().NotNull()) {
					user.Execute(action);
				}
			}
			ManipulateDeck(()=>{
				foreach(var tracker in currentSession.trackers) {
					// No buildings are consumed, so every tracker receives an empty sequence as
					// the second argument.
					tracker.Promote(building, Enumerable.Empty<BuildingModel>());
				}
			});

			return true;
		}

		public override bool FinishImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);

			if(user.session.events != null)
			{
				// Skipped when the session has no events; the base finish runs either way.
				user.session.events.PromoteBuilding(building.buildingParam);
			}

			return base.FinishImpl(user);
		}
	}

	/// <summary>
	/// Ends a level-up at once for gold.
	/// </summary>
	[PresidentAction(ActionType.Building_completeLevelUpWithGold)]
	[MultiPlayAction(true)]
	public class FinishLevelUpBuildingWithGoldAction : FinishLevelUpBuildingAction
	{
		[SerializableField("gold")]
		protected int m_gold;

		public FinishLevelUpBuildingWithGoldAction() : base() {}
		public FinishLevelUpBuildingWithGoldAction(BuildingModel building, int gold)
			: base(building)
		{
			// The amount is taken as given rather than read from a price.
			m_gold = gold;
		}

		public override bool PrepareImpl(UserModel context)
		{
			if(IsManageable(context))
				context.Pay(new PriceModel(0, m_gold, 0));

			return base.PrepareImpl(context);
		}
	}
}
