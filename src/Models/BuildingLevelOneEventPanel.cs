namespace President.Models
{
	/// <summary>
	/// Sends a building of another player back to its first level.
	/// </summary>
	[SubClass(EventPanelType.BUILDING_LEVEL_ONE)]
	public class BuildingLevelOneEventPanel : BuildingTargetEventPanel
	{
		public override EventPanelType type { get { return EventPanelType.BUILDING_LEVEL_ONE; } }

		protected override PresidentAction CreateAction(UserModel user, BuildingModel target)
		{
			return new EventPanelBuildingLevelOneAction(user, target);
		}
	}
}
