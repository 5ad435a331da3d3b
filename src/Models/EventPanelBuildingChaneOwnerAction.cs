/*
 * Event panel action whose change hands the target to Buildings.ChangeOwner with the panel user.
 * Its event parameter passes the panel user first and last, and the target both on its own and as
 * a one-element array.
 */
namespace President.Models
{
	/// <summary>
	/// The change-owner panel: the building becomes the panel's user's.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_buildingChangeOwner)]
	[MultiPlayAction(false)]
	public class EventPanelBuildingChaneOwnerAction : BuildingEventPanelAction
	{
		public EventPanelBuildingChaneOwnerAction() {}
		public EventPanelBuildingChaneOwnerAction(UserModel panelUser, BuildingModel target)
			: base(EventPanelType.BUILDING_CHANGE_OWNER, panelUser, target)
		{}

		protected override void Change(Buildings buildings, BuildingModel target, UserModel panelUser)
		{
			// Ownership moves to the user who holds the panel.
			buildings.ChangeOwner(target, panelUser);
		}

		protected override EventPanelEventParam CreateParam(EventPanel panel, UserModel panelUser, BuildingModel target)
		{
			return new ChangeOwnerEventPanelEventParam(panelUser, panel, target, new[] { target }, panelUser);
		}
	}
}
