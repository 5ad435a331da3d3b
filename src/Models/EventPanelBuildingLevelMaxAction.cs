/*
 * Event panel action that, inside a Modify scope, sets the target's parameter to the result of
 * BuildingParameterDef.GetLast for the target's def.
 */
namespace President.Models
{
	/// <summary>
	/// The level-max panel: the building takes its last level.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_buildingLevelMax)]
	[MultiPlayAction(false)]
	public class EventPanelBuildingLevelMaxAction : BuildingEventPanelAction
	{
		public EventPanelBuildingLevelMaxAction() {}
		public EventPanelBuildingLevelMaxAction(UserModel panelUser, BuildingModel target)
			: base(EventPanelType.BUILDING_LEVEL_MAX, panelUser, target)
		{}

		protected override void Change(Buildings buildings, BuildingModel target, UserModel panelUser)
		{
			// The assignment is made inside a Modify scope, as the other building changes in these
			// actions are.
			using (buildings.Modify(target))
			{
				target.buildingParam = Defs.BuildingParameterDef.GetLast(target.def);
			}
		}
	}
}
