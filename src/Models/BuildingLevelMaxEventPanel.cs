namespace President.Models
{
	/// <summary>
	/// Raises a building of another player to its last level.
	/// </summary>
	[SubClass(EventPanelType.BUILDING_LEVEL_MAX)]
	public class BuildingLevelMaxEventPanel : BuildingTargetEventPanel
	{
		public override EventPanelType type { get { return EventPanelType.BUILDING_LEVEL_MAX; } }

		protected override PresidentAction CreateAction(UserModel user, BuildingModel target)
		{
			return new EventPanelBuildingLevelMaxAction(user, target);
		}
	}
}
