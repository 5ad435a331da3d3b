/*
 * Waits for the player to tap a building in plotting mode and passes it on through OnSelect;
 * EnterImpl subscribes to building selection and LeaveImpl removes it.
 */
using System;
using President.Models;

namespace President.Grid
{
    public class BuildingSelector : GridManipulator
    {
        public event Action<Building> OnSelect = delegate { };

        protected override void EnterImpl()
        {
            SingletonBehaviour<LayerManager>.Instance.PlottingMode();

            // Unlike the plotter, tap and visitor-mode selection are off; only drag, select and
            // touch are enabled.
            gridInput.SetMode(
                tap: false,
                drag: true,
                select: true,
                touch: true,
                visitorModeSelect: false
            );
            gridInput.OnSelectBuilding += HandleSelectBuilding;
        }

        protected override void LeaveImpl()
        {
            gridInput.OnSelectBuilding -= HandleSelectBuilding;
        }

        private void HandleSelectBuilding(Building building, bool enableAnimation)
        {
            OnSelect.SafeInvoke(building);
        }
    }
}
