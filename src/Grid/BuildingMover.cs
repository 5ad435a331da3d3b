/*
 * Lets the player move a placed building on the grid as a temporary copy, by dragging it or
 * tapping a target cell, along with any promotion material buildings that move with it. Initialize
 * hides the real building, builds the temporary model at its position and collects the materials.
 * SetupInputMode subscribes input events and binds the construct buttons by method name; LeaveImpl
 * undoes both and destroys the temporary objects. Each change of cell recomputes the
 * Manhattan-distance moving price and requests a state refresh. Confirming checks placement and
 * payment, then sends the main and material updates to the facade in a single Modify call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Message;
using President;
using President.App;
using UnityEngine;
using Object = UnityEngine.Object;
using President.Models;
using President.Models.Defs;
using President.Tutorial;
using President.Tweening;
using President.Views;
using President.Grid.BuildingHandlers;

namespace President.Grid {
/// <summary>
/// 建設物の移動管理用クラス
/// </summary>
public class BuildingMover : BuildingManipulator {
    /// <summary>
    /// Materials of a pending promotion; they follow the main building's moves and rotations and
    /// are disposed in LeaveImpl.
    /// </summary>
    private List<PromotionMaterial> m_materials = new List<PromotionMaterial>();
    /// <summary>
    /// True only while a touch that began on the temporary building is held; LateUpdate follows the
    /// finger only then.
    /// </summary>
    protected bool m_grabbing = false;
    protected Building m_building;
    /// <summary>
    /// World-space offset from the touch point to the building's grid origin, captured at grab so
    /// the building does not jump under the finger.
    /// </summary>
    protected Vector3 m_grabOffset;
    /// <summary>
    /// Last position already passed on to the materials; (-1,-1) means none yet, so the first
    /// UpdatePosition only records it.
    /// </summary>
    protected Vector2 m_lastPos;
    /// <summary>
    /// Frame in which Initialize ran; a field tap in that same frame is ignored.
    /// </summary>
    private int m_initFrame = 0;
    /// <summary>
    /// Off while a move begun by drag is still held, and turned on at the first release.
    /// </summary>
    protected bool m_enableTapMove = false;

    public override void LockEvent() {
        SingletonBehaviour<Main>.Instance.eventQueue.Lock();
    }

    public override void UnlockEvent() {
        SingletonBehaviour<Main>.Instance.eventQueue.Unlock();
    }

    #region implemets GridManipulator

    protected override CheckPlacableResult isPlacable {
        get {
            // The check covers the combined area of the main model and every material model,
            // passing their source models along with it.
            var a = RectArea.Combine(from x in GenerateUpdate() select x.second.GetArea());
            var b = GenerateUpdate().Select(x => x.first).Cast<IBuildingModel>();
            return facade.IsPlacable(a, b, false, false, false);
        }
    }

    public void Initialize(Building building, bool isDrag) {
        // 本来の姿になる消える姿の建物はそれを代理
        if (building.buildingModel.toBePromotedAsMaterial) {
            // From here on m_building and every later step refer to the promoted base building,
            // not the one passed in.
            building = facade.Retrieve(building.buildingModel.basePromotionModel);
        }

        m_building = building;
        // The real building is hidden and forced translucent while the temporary copy stands in
        // for it; LeaveImpl reverses both.
        m_building.Hide();
        m_building.BackBuildingViewController.isForcedAlpha = true;

        // Builds m_model from the building's parameters; rotation and position are copied after
        // it, and the price is computed only once pos is set, so it starts at distance 0.
        Initialize(((BuildingModel)building.model).buildingParam);
        if (building.buildingModel.rotation) m_model.Rotate();
        m_model.pos = building.model.pos;
        m_model.movingCost = movingPrice;
        m_initFrame = Time.frameCount;
        if (building.buildingModel.toBePromoted) {
            // Materials are resolved against the current user's buildings, each getting its own
            // temporary model.
            foreach (var item in building.buildingModel.promotion.GetMaterials(Session.current.user.buildings))
                m_materials.Add(new PromotionMaterial(facade, item));
        }

        // Runs on the main temporary building and every material building through the
        // ForEachBuilding override.
        ForEachBuilding(x => {
            x.animationPlayer.PlayLiftUpAnimation();
        });

        if (isDrag) {
            // A move started by drag clears the current UI process and hands the temporary
            // building straight to grid input as the thing being moved.
            GameUI.Instance.ProcessClear();
            gridInput.holdingBuilding = null;
            gridInput.StartMove(m_temporaryBuilding);
        }

        m_enableTapMove = !isDrag;

        Initialize();
    }

    protected void Initialize() {
        // Resetting the sentinel first makes the closing UpdatePosition record the start position
        // without shifting materials.
        m_lastPos = new Vector2(-1, -1);
        ShowUI();
        UpdateState();
        m_temporaryBuilding.GetComponent<MoveArrowViewController>().Show();
        // The collider grows by one over the longest side: a 2x3 footprint gives 1 + 1/3, about
        // 1.33.
        m_temporaryBuilding.sprite.SetColliderScale(Vector3.one * (1.0f + 1.0f / Mathf.Max(m_model.shape.x, m_model.shape.y)));
        SetColliderPosition();
        global::Singleton<MobController>.Instance.HideAllMob();
        global::Singleton<SoundManager>.Instance.PlaySE("049_e_build_lift", -1f, 0f, false);

        UpdatePosition();
    }

    // GridManipulatorサブクラスに許されるインプットのモード設定
    protected override void SetupInputMode() {
        // All five input flags are on here, unlike the selector, which passes false for the first.
        gridInput.SetMode(true, true, true, true, true);
        SingletonBehaviour<GUIEventQueue>.Instance.SetFilter(GridManipulator.movingPermissionLevel, "default");

        gridInput.OnSelectBuilding += OnSelect;
        gridInput.OnSelectField += OnSelectField;
        gridInput.OnGrabBuilding += OnGrab;
        gridInput.OnRelease += OnRelease;

        // Buttons are bound by method name string, so these names must match the __On methods
        // below.
        InjectHandler(GameUI.Instance.ConstructButton.Attept, "__OnAttept");
        InjectHandler(GameUI.Instance.ConstructButton.Cancel, "__OnCancel");
        InjectHandler(GameUI.Instance.ConstructButton.Rotation, "__OnRotate");
        InjectHandler(GameUI.Instance.ConstructButton.Storage, "__OnStorage");
        InjectHandler(GameUI.Instance.ConstructButton.Stop, "__OnStop");
        InjectHandler(GameUI.Instance.ConstructButton.CompleteNow, "__OnCompleteNow");
        GameUI.Instance.ConstructButton.RequestFrameIn();
    }

    // GridManipulatorサブクラスに許されるインプットのモード解除
    protected override void LeaveImpl() {
        // Materials are disposed before the temporary objects are destroyed.
        m_materials.ForEach(x => x.Dispose());
        DismissEffects();
        HideUI();
        SingletonBehaviour<GUIEventQueue>.Instance.RemoveFilter(GridManipulator.movingPermissionLevel, "default");
        gridInput.moveTarget = null;

        // Mirrors the subscriptions in SetupInputMode.
        gridInput.OnSelectBuilding -= OnSelect;
        gridInput.OnSelectField -= OnSelectField;
        gridInput.OnGrabBuilding -= OnGrab;
        gridInput.OnRelease -= OnRelease;

        global::Singleton<MobController>.Instance.ShowAllMob();
        var buildingModel = sourceModel as BuildingModel;
        if (buildingModel != null) buildingModel.Emit(BuildingModel.EventType.NONE, null);

        // The real building is shown again with its normal ground colour.
        if (m_building != null) {
            m_building.Show();
            var viewController = m_building.GetComponent<BackBuildingViewController>();
            viewController.isForcedAlpha = false;
            viewController.groundColor = viewController.GetGroundColor();
        }

        Object.Destroy(m_temporaryBuilding.gameObject);
        Object.Destroy(m_temporaryGround.gameObject);

        base.LeaveImpl();
    }

    protected override IBuildingModel sourceModel {
        get { return m_building.model; }
    }

    protected virtual CheckBuyableResult isBuyable {
        get {
            return CheckBuyableResult.FromPayableResult(facade.currentUser.IsPayable(movingPrice));
        }
    }

    protected virtual PriceModel movingPrice {
        get {
            var a = m_building.buildingModel.pos;
            var b = m_model.pos;
            // Manhattan distance in cells: moving from (3,4) to (6,2) gives 3 + 2 = 5.
            int dist = (int)(Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y));
            return facade.session.GetMovingPrice(m_building.buildingModel, dist);
        }
    }
    #endregion

    #region interactions
    protected virtual void OnGrab(Building building, Vector2 screenPos) {
        // Grab events can arrive after the temporary building is destroyed.
        if (m_temporaryBuilding == null) return;

        bool isTouchingThis = building == m_temporaryBuilding;

        // The offset is captured only on the first grab event of a touch; later ones keep it.
        if (!m_grabbing && isTouchingThis) {
            var pos = (Vector3)gridCamera.ScreenToWorld(screenPos);
            var goal = GridFacade.GridToWorld((Vector3)building.pos);
            m_grabOffset = goal - pos;
            m_grabOffset.z = 0;
        }
        // Grabbing anything but the temporary building ends the grab.
        m_grabbing = isTouchingThis;
    }

    protected virtual void OnRelease() {
        if (!m_grabbing) return;

        m_grabbing = false;
        m_enableTapMove = true;
        CheckPlacableResult result = isPlacable;
        CheckBuyableResult buyable = isBuyable;

        // Failures only alert; the building stays where it was dropped so the player can adjust it
        // or confirm.
        if(!result.succeeded) {
            global::Singleton<AlertLog>.I.AddMessage(result.GetMsg());
            global::Singleton<SoundManager>.Instance.PlaySE("003_tap_error", -1f, 0f, false);
        } else if(!buyable.succeeded){
            global::Singleton<AlertLog>.I.AddMessage(buyable.GetMsg());
            global::Singleton<SoundManager>.Instance.PlaySE("003_tap_error", -1f, 0f, false);
        }

        GameUI.Instance.ConstructButton.FrameIn();
    }

    protected virtual void OnSelectField(global::Grid g) {
        if (!m_enableTapMove) return;
        // Stops the tap that opened the mover from also moving the building.
        if (m_initFrame == Time.frameCount) return;
        if (g == null) return;
        Vector3 targetPoint = GridFacade.GridToWorld(new Vector3(g.X, g.Y));

        // The target cell is clamped before it is applied; UpdatePosition then shifts materials by
        // the change in pos.
        m_model.floatPos = ClampPosition(GridFacade.WorldToGrid(targetPoint));
        UpdatePosition();
        
        // The camera follows the building over 0.2 seconds.
        gridCamera.MoveTo(GridFacade.GridToWorld(m_model.floatPos), 0.2f, Methods.linear);
        m_model.movingCost = movingPrice;
        RequestUpdateState();
    }

    protected virtual void OnSelect(Building obj, bool enableAnimation) {
        if(obj != null) {
            // The touch point is rounded to the nearest cell, so grid (4.6, 2.3) becomes (5, 2),
            // and handled as a field tap.
            Vector2 screenPos = gridCamera.ScreenToWorld(gridInput.lastTouches[0].position);
            Vector3 gridPoint = GridFacade.WorldToGrid(screenPos);
            gridPoint.x = Mathf.Round(gridPoint.x);
            gridPoint.y = Mathf.Round(gridPoint.y);
            OnSelectField(new global::Grid((int)gridPoint.x, (int)gridPoint.y));
        }
    }

    protected virtual void __OnAttept() {
        CheckPlacableResult result = isPlacable;
        CheckBuyableResult buyable = isBuyable;
        if (!result.succeeded || ! buyable.succeeded) {
            // If placement succeeded the failure must be payment, so its message is shown;
            // otherwise the placement message comes first.
            string message = result ? buyable.GetMsg() : result.GetMsg();
            global::Singleton<AlertLog>.I.AddMessage(message);
            global::Singleton<SoundManager>.Instance.PlaySE("003_tap_error", -1f, 0f, false);
            return;
        }

        PlayDropAction(true, true);

        m_temporaryBuilding.GetComponent<MoveArrowViewController>().Close();

        // 仮設を配置確定
        Attept();
    }

    protected virtual void Attept(){
        // Main and material updates are submitted together with the price from the current
        // position, then normal mode resumes.
        this.facade.Modify(GenerateUpdate().ToList(), this.movingPrice);
        this.facade.StartNormal();
    }

    #endregion

    #region Movings
    protected override IEnumerable<IBuildingMoving> GenerateMovings() {
        // Material models move alongside the main building's.
        return base.GenerateMovings().Concat(m_materials.Cast<IBuildingMoving>());
    }

    protected override IEnumerable<CTuple<Building, IBuildingModel>> GeneratePairs() {
        // Same order as GenerateUpdate: main first, then materials in list order.
        yield return CTuple.Create<Building, IBuildingModel>(m_temporaryBuilding, sourceModel);
        foreach(var m in m_materials) yield return CTuple.Create<Building, IBuildingModel>(m.building, m.source);
    }

    IEnumerable<CTuple<BuildingModel, TemporaryBuildingModel>> GenerateUpdate() {
        yield return CTuple.Create<BuildingModel, TemporaryBuildingModel>(sourceModel as BuildingModel, m_model);
        foreach(var m in m_materials) yield return CTuple.Create<BuildingModel, TemporaryBuildingModel>(m.source, m.model);
    }

    protected bool IsMoving {
        get {
            var enumerable = GenerateMovings();
            // True when any moving model's cell, truncated to int, differs from its source's.
            return enumerable.Any(bm => (int)bm.source.pos.x != (int)bm.pos.x || (int)bm.source.pos.y != (int)bm.pos.y);
        }
    }
    #endregion

    #region sender

    protected virtual void __OnCancel() {
        this.facade.StartNormal();
    }

    // 90度回転
    protected virtual void __OnRotate() {
        foreach (var item in m_materials) {
            // Each material's offset from the main building is rotated so it orbits the main
            // position, then the material itself turns; the main model turns last.
            var diff = item.model.pos - m_model.pos;
            item.model.pos = m_model.pos + diff.Rotate();
            item.model.Rotate();
        }
        m_model.Rotate();
        SetColliderPosition();
        RequestUpdateState();
        global::Singleton<SoundManager>.Instance.PlaySE("051_e_build_rotate", -1f, 0f, false);
    }

    // 建設物倉庫に戻す
    protected virtual void __OnStorage() {
        // The removability check comes before the storable check, so its message is the one shown
        // when both fail.
        var removableResult = facade.IsRemovable(m_building);
        if(! removableResult) {
            global::Singleton<AlertLog>.I.AddMessage(removableResult.GetMsg());
            global::Singleton<SoundManager>.Instance.PlaySE("003_tap_error", -1f, 0f, false);
            return;
        }
        var def = m_model.def as BuildingDef;
        if(!def.isStorable) {
            global::Singleton<AlertLog>.I.AddMessage(
                GameString.GetString(Common_msg.BUILDING_ERROR_FAILED_BY_STORABLE));
            global::Singleton<SoundManager>.Instance.PlaySE("003_tap_error", -1f, 0f, false);
            return ;
        }
        // Storing and leaving the mode happen only in the callback, once TryStorage proceeds.
        m_building.TryStorage(false, () => {
            m_building.Store();
            facade.StartNormal();
        });
    }

    // 建設を中止するか確認する
    protected virtual void __OnStop() {
        // The buttons stay hidden while the panel is open; Cancel restores them, OK ends the mode.
        HideUI();
        PanelManager.Instance.Show<PanelGeneralConfirm>("GeneralConfirmPanel", (PanelGeneralConfirm p) => {
            p.message = GameString.GetString(Common_msg.CONFIRM_BUILDING_CANCEL);
            p.OnOk += () => {
                m_building.CancelBuild();
                facade.StartNormal();
            };
            p.OnCancel += () => {
                ShowUI();
            };
        });
    }

    protected virtual void __OnCompleteNow() {
        // Same hide and restore pattern as __OnStop.
        HideUI();

        PanelManager.Instance.Show<PanelConfirmBoostBuilding>("ConfirmBoostBuildingPanel", (PanelConfirmBoostBuilding p) => {
            p.SetBuildingData(m_building);

            p.OnOk += () => {
                m_building.CompleteNow(false);
                facade.StartNormal();
            };

            p.OnCancel += () => {
                ShowUI();
            };

            // The ticket button is active only when the user holds a ticket and no tutorial is
            // running.
            bool hasTicket = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();
            p.SetActibeTicketButton(!!hasTicket && !SingletonBehaviour<TutorialController>.Instance.processing);

            p.OnUseTicket += () => {
                GameUI.Instance.ShowUseTicket(m_building, true);
            };
        });
    }
    #endregion

    #region implements GridManipulator

    // 複数の動く建設物を処理していく関数
    protected override void ForEachBuilding(Action<Building> action) {
        // Base buildings first, then every material building.
        base.ForEachBuilding(action);
        m_materials.ForEach(x => action(x.building));
    }

    // 複数の動く地面を処理していく関数
    protected override void ForEachGround(Action<FieldRange> action) {
        base.ForEachGround(action);
        m_materials.ForEach(x => action(x.ground));
    }

    // 複数ある建設予約モデルを処理していく関数
    protected override void ForEachModel(Action<TemporaryBuildingModel> action) {
        base.ForEachModel(action);
        m_materials.ForEach(x => action(x.model));
    }

    // 建設予約を動かせられるかどうかをPlacableにセットする
    protected override void SetPlacable(bool flag) {
        base.SetPlacable(flag);
        m_materials.ForEach(x => x.model.SetPlacable(flag));
    }
    #endregion

    #region UI
    // 建設ボタン群を表示する
    protected virtual void ShowUI() {
        // The first flag is off for road buildings.
        GameUI.Instance.ConstructButton.Show(!m_temporaryBuilding.model.isRoad, false, false, false, int.MaxValue);
    }

    // 建設ボタン群を隠す
    protected virtual void HideUI() {
        GameUI.Instance.ConstructButton.Hide();
    }
    #endregion

    protected virtual void SetColliderPosition() {
        // Same factor as the collider scale set in Initialize.
        float baseScale = 1.0f + 1.0f / Mathf.Max(m_model.shape.x, m_model.shape.y);
        float startIndex;
        if(!m_model.rotation) {
            // 長辺と短辺の分左下にずれたので、短辺でずらして長辺でマスを作って戻す
            startIndex = (Mathf.Min(m_model.shape.x, m_model.shape.y)
                          + Mathf.Abs(m_model.shape.x - m_model.shape.y)) * 2 - 1;
            // Unrotated 2x3: baseScale 4/3, startIndex (2+1)*2-1 = 5, then 5/3 - 1/3 = 4/3, giving
            // an x offset of about -33.3.
            startIndex = (startIndex * (baseScale - 1)) - (baseScale - 1);
        } else {
            // Rotated 2x3: startIndex (3-1)*2-1 = 3, then 1 - 1/3 = 2/3, so x is about -16.7 and y
            // is -(3-2)*12.5 = -12.5.
            startIndex = (Mathf.Max(m_model.shape.x, m_model.shape.y)
                          - Mathf.Abs(m_model.shape.x - m_model.shape.y)) * 2 - 1;
            startIndex = (startIndex * (baseScale - 1)) - (baseScale - 1);
        }

        Vector3 pos = m_model.rotation ?
            new Vector3(startIndex * -25.0f, -(m_model.shape.y - m_model.shape.x) * 12.5f, 0.0f) :
            new Vector3(startIndex * -25.0f, 0.0f, 0.0f);

        m_temporaryBuilding.sprite.SetColliderPosition(pos);
    }

    protected virtual void LateUpdate() {
        if(! m_grabbing) return;
        // No touch this frame leaves the building where it is.
        if(gridInput.lastTouches == null || gridInput.lastTouches.Length == 0) return;

        var pos = (Vector3)gridInput.lastTouches[0].position;
        pos = (Vector3)gridCamera.ScreenToWorld(pos);

        // Applying the grab offset keeps the point that was grabbed under the finger.
        pos += m_grabOffset;

        m_model.floatPos = ClampPosition(GridFacade.WorldToGrid(pos));
        // The rest runs only when the cell changed, so price, state refresh and move sound fire
        // once per cell, not every frame.
        if (!UpdatePosition()) return;

        m_model.movingCost = movingPrice;
        RequestUpdateState();
        global::Singleton<SoundManager>.Instance.PlaySE("050_e_build_move", -1f, 0f, false);
    }

    // メインビルディングと素材ビルディングの移動を同期する
    private bool UpdatePosition() {
        // Compares the integer pos, not floatPos, so moves within a cell are ignored.
        if (m_lastPos == m_model.pos) return false;
        var diff = m_model.pos - m_lastPos;
        // Materials shift by the same delta, e.g. a move from (2,2) to (3,5) adds (1,3) to each.
        if (m_lastPos != new Vector2(-1, -1)) m_materials.ForEach(x => x.model.pos += diff);
        m_lastPos = m_model.pos;
        return true;
    }
}
}
