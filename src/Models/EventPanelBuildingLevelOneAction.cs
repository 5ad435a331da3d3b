/*
 * Sends a building hit by the level-one panel back to the default parameter of its def, changing
 * it inside a Modify scope on the buildings.
 */
namespace President.Models
{
	/// <summary>
	/// The level-one panel: the building goes back to its first level.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_buildingLevelOne)]
	[MultiPlayAction(false)]
	public class EventPanelBuildingLevelOneAction : BuildingEventPanelAction
	{
		public EventPanelBuildingLevelOneAction() {}
		public EventPanelBuildingLevelOneAction(UserModel panelUser, BuildingModel target)
			: base(EventPanelType.BUILDING_LEVEL_ONE, panelUser, target)
		{}

		protected override void Change(Buildings buildings, BuildingModel target, UserModel panelUser)
		{
			// The change is made inside this scope so the buildings collection can take it in when
			// the scope ends.
			using (buildings.Modify(target))
			{
				target.buildingParam = Defs.BuildingParameterDef.GetDefault(target.def);
			}
		}
	}
}
