namespace President.Models
{
	/// <summary>
	/// Gives a building of another player to the player whose panel it is.
	/// </summary>
	[SubClass(EventPanelType.BUILDING_CHANGE_OWNER)]
	public class BuildingChangeOwnerEventPanel : BuildingTargetEventPanel
	{
		public override EventPanelType type { get { return EventPanelType.BUILDING_CHANGE_OWNER; } }

		protected override PresidentAction CreateAction(UserModel user, BuildingModel target)
		{
			return new EventPanelBuildingChaneOwnerAction(user, target);
		}
	}
}
