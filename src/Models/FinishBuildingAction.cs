/*
 * Completion of a building under construction. ExecuteImpl records the mission, completes the
 * building and, when the version is compatible, runs the event panel lottery for a manageable
 * user. FinishImpl reports the completion to the session events and then runs the base finish.
 */
namespace President.Models
{
	[PresidentAction(ActionType.Building_complete)]
	[MultiPlayAction(false)]
	public class FinishBuildingAction : BuildingAction
	{
		public FinishBuildingAction() : base() {}
		public FinishBuildingAction(BuildingModel building)
			: base(building)
		{}

		/// <summary>
		/// Missions count the completion before the collection completes the building. From the
		/// event panel lottery version on, a manageable user draws the lottery here.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			// Missions may be absent; in that case the mission step is skipped and completion
			// still happens.
			if(user.missions != null)
				user.missions.CompleteBuilding(building.def);
			user.buildings.Complete(user, building);
			currentSession.SetDirty();

			if(VersionContext.IsCompatibleWith(App.VersionNumber.ChangeEventPanelLotteryPoint) && IsManageable(user)) {
				// Each action the lottery yields is executed on the same user.
				foreach(var action in Session.current.LotteryEventPanel().NotNull()) {
					user.Execute(action);
				}
			}
			return true;
		}

		public override bool FinishImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);

			// Skipped when the session has no events; the base finish runs either way.
			if(user.session.events != null)
			{
				user.session.events.CompleteBuilding(building.def);
			}

			return base.FinishImpl(user);
		}
	}

	internal static class FinishBuildingActionExtensions
	{
		public static FinishBuildingAction Complete(this IHasUserExecutor user, BuildingModel model, Features features = null)
		{
			return user.Execute(new FinishBuildingAction(model));
		}
	}
}
