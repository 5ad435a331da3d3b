namespace President.Models
{
	/// <summary>
	/// Drops a bomb on one building of another player; only that building is hit.
	/// </summary>
	[SubClass(EventPanelType.BUILDING_BOMB_SINGLE)]
	public class BuildingBombSingleEventPanel : BuildingTargetEventPanel
	{
		public override EventPanelType type { get { return EventPanelType.BUILDING_BOMB_SINGLE; } }

		protected override PresidentAction CreateAction(UserModel user, BuildingModel target)
		{
			return new EventPanelBombAction(this, target);
		}
	}
}
