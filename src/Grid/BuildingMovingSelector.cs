/*
 * Waits for the player to tap a movable building and hands it to the facade to start a tap-driven
 * move. Initialize settles resources up to now and subscribes the selection handler, which
 * LeaveImpl removes along with the input filter.
 */
using UnityEngine;
using President.Models;

namespace President.Grid {
/// <summary>
/// 移動する建設物を選択する（BuildingMovingSelector）クラス
/// </summary>
public class BuildingMovingSelector : GridManipulator {
    public void Initialize() {
        UpdateResources();
        gridInput.OnSelectBuilding += OnSelect;
        gridInput.moveTarget = null;
    }

    // 建設物モードに移行する直前に現在時刻までの採集物を取得する
    void UpdateResources() {
        var user = SingletonBehaviour<GridFacade>.Instance.currentUser;
        // Runs before selection so collected resources reflect the current time when move mode
        // begins.
        user.buildings.UpdateResourcesTemporary(user);
    }

    protected override void SetupInputMode() {
        SingletonBehaviour<LayerManager>.Instance.PlottingMode();
        // The first flag is off here, unlike in the mover.
        gridInput.SetMode(false, true, true, true, true);
        SingletonBehaviour<GUIEventQueue>.Instance.SetFilter(GridManipulator.movingPermissionLevel, "default");
    }

    protected void OnSelect(Building building, bool enableAnimation) {
        if(building == null) return;
        // Taps on empty field or on buildings that cannot move are ignored.
        if(! building.isMoveable) return;

        // False starts the move without drag, so the mover enables tap-to-move.
        facade.StartMove(building, false);
    }

    System.Action<Vector2, bool, bool> CreateHandler(Building building, GridFacade facade) {
        return (pos, rotate, cancel) => {
            GameUI.Instance.BuildingModify(null);
        };
    }

    protected override void LeaveImpl() {
        gridInput.OnSelectBuilding -= OnSelect;
        SingletonBehaviour<GUIEventQueue>.Instance.RemoveFilter(GridManipulator.movingPermissionLevel, "default");
        base.LeaveImpl();
    }

    /// <summary>
    /// The button then calls the named method on this object's game object.
    /// </summary>
    protected void InjectHandler(Button button, string handler) {
        button.Receiver = gameObject;
        button.Method = handler;
    }
}
}
