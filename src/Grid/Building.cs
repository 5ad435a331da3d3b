/*
 * Drives the on-grid view of one building. Initialize binds it to an IBuildingModel, and the
 * model's events are queued and then flushed on a later delayed call to the BuildingHandler
 * components that accept that model. The instance is pooled: OnRelease tears down the model
 * binding, the assets and the range plane and parks the object off-screen, and OnAcquire
 * re-enables it for the next Initialize. Player actions such as completing, boosting, collecting,
 * releasing and storing are forwarded to facade.currentUser. Gold boosts check IsPayable first and
 * show the insufficient-funds UI when it fails. A generation counter, m_context, stops background
 * asset loads from running against a building that was re-initialized or released after scheduling
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
    /// <summary>
    /// ゲーム中に必要なフィールド上のビルです
    /// </summary>
	public partial class Building : Element, ITapHandler, IPrefabCacheHandlerRoot
	{
        /// <summary>
        /// Shared by every instance and written to only when a handler throws inside ProcessEvents.
        /// </summary>
        private static readonly Logger Logger = new Logger("building");

        /// <summary>
        /// Raised by the selected setter on every assignment of true.
        /// </summary>
        public event System.Action OnSelect;

        /// <summary>
        /// Raised by the selected setter on every assignment of false.
        /// </summary>
        public event System.Action OnUnselect;

        /// <summary>
        /// While true, isMoveable reports false no matter what the model allows.
        /// </summary>
        public bool IsStorageAnimating;

        /// <summary>
        /// Filled by Refresh and drained by ProcessEvents. Events stay queued while the component
        /// is disabled, and OnRelease clears them so a pooled instance never replays the previous
        /// model's events.
        /// </summary>
        private Queue<BuildingModel.Event> m_events = new Queue<BuildingModel.Event>();
        /// <summary>
        /// Filled from the background job scheduled in UpdateAssetHolding and disposed in
        /// OnDestroy, which also runs on pool release.
        /// </summary>
        private AutoAssetHolder m_assetHolder = new AutoAssetHolder();

        // IPrefabCacheHandlerRoot methods

        bool ITapHandler.RespondTo()
        {
            // Every building accepts taps; the per-handler filtering happens in Tap.
            return true;
        }

        /// <summary>
        /// Walks m_allHandlers, the full list, while OnRelease walks only the capable subset in
        /// m_handlers. Each handler that was rejected by IsCapableFor therefore still receives
        /// OnAcquire.
        /// </summary>
        void IPrefabCacheHandlerRoot.OnAcquire()
        {
            // Hide sets this root inactive, so reactivating it here brings back balloons and items
            // left hidden from the previous use.
            this.balloonRoot.gameObject.SetActiveWeak(true);
            this.enabled = true;

            foreach (var h in m_allHandlers)
            {
                h.OnAcquire();
            }
        }

        void IPrefabCacheHandlerRoot.OnRelease()
        {
            // Disabling first makes any ProcessEvents call that is already scheduled return
            // immediately instead of dispatching to a released building.
            this.enabled = false;

            foreach (var h in this.m_handlers)
            {
                h.OnRelease();
            }
            // Reuses the teardown that runs on destruction: it unsubscribes from the model, nulls
            // it, bumps m_context and disposes assets and the range plane, but the GameObject
            // itself survives for reuse.
            this.OnDestroy();
            this.m_events.Clear();

            // 消す代わりに全コンポネントの位置を移動
            this.transform.localPosition = Vector3.left * 100000;
        }

        // accessers

		/// <summary>Modelのプロパティ</summary>
		public IBuildingModel model
		{
			// Null after OnDestroy or OnRelease until the next Initialize.
			get { return this.m_model; }
            private set { this.m_model = value; }
		}
        private IBuildingModel m_model;

        /// <summary>GridFacade.CreateBuilding()で渡されるコンフィグ</summary>
        public BuildingConfig config { get; set; }

        /// <summary>BuildingModelにダウンキャストしたプロパティ(やむをえずつくった)</summary>
        public BuildingModel buildingModel
        {
            // Null when the model is any other IBuildingModel; X, Y and most actions dereference
            // it without a check.
            get { return this.model as BuildingModel; }
        }

		/// <summary>
		/// Every BuildingHandler on this GameObject, gathered once in Awake, including those the
		/// current model does not accept.
		/// </summary>
		private BuildingHandler[] m_allHandlers;
        /// <summary>
        /// The subset of m_allHandlers that passed IsCapableFor in the last InitializeHandlers;
        /// only these receive events and taps.
        /// </summary>
        private List<BuildingHandler> m_handlers;
        /// <summary>
        /// Collected in Awake and collected again when a COME_USER_AREA event arrives.
        /// </summary>
        private IColorProvider[] m_colorProviders;

        /// <summary>
        /// Generation counter, raised on every Initialize and OnDestroy; background callbacks
        /// compare their captured copy against it to detect that the building was rebound.
        /// </summary>
        private int m_context = 0;

        public IColorProvider[] colorProviders
        {
            get { return this.m_colorProviders; }
        }

        /// <summary>アイテムの影響範囲の表示を行う</summary>
        private FieldRangeEffect m_effectRectPlane = null;
        public FieldRangeEffect EffectRectPlane { get { return this.m_effectRectPlane; } }


        /// <summary>
        /// スプライトの矩形
        /// </summary>
        /// <returns>The sprite rect.</returns>
        public Rect spriteRect
		{
            // Read through the cached SpriteController.
            get { return this.sprite.spriteRect; }
		}

        /// <summary>
        /// GridFacadeへのショートカット
        /// </summary>
		public GridFacade facade { 
			// Singleton lookup on every access; no per-building facade is stored.
			get { return SingletonBehaviour<GridFacade>.Instance; } 
		}

        /// <summary>
        /// 色を変える機能 RendererHookへのショートカット
        /// </summary>
		public RendererHook hook { 
            // Calls GetComponent on every read, unlike sprite, which caches its result.
            get { return this.GetComponent<RendererHook>(); } 
		}
        
        public BuildingAnimationPlayer animationPlayer
        {
            get
            {
                return GetComponent<BuildingAnimationPlayer>();
            }
        }

        /// <summary>
        /// スプライトコントローラー
        /// </summary>
		public SpriteController sprite {
			get {
                // The first read caches the component, and later reads return the cached one.
                return this.m_spriteController ?? (this.m_spriteController = this.GetComponent<SpriteController>()); 
			}
		}
        private SpriteController m_spriteController = null;

        public int selectCount { get; set; }

		/// <summary>建物位置のX座標</summary>
		public int X { get { return this.buildingModel.x; } }
        /// <summary>建物位置のZ座標</summary>
		public int Y { get { return this.buildingModel.y; } }

		/// <summary>回転後の大きさのWidth</summary>
		public int Width { get { return (int)model.GetRotatedShape().x; } }
        /// <summary>回転後の大きさのDepth</summary>
		public int Height { get { return (int)model.GetRotatedShape().y; } }

        /// <summary>配置位置 UnityのインスペクタでPositionを操作すると間違ったことになるので注意</summary>
        public override Vector2 pos
        {
            // Read-only and taken from the model, so moving the Transform directly does not change
            // the grid position.
            get { return this.model.pos; }
        }

        /// <summary>谷建物のレイヤー</summary>
        public override GridLayer layer
        {
            // Asks the model for its layer on every read.
            get { return this.model.GetLayer(); }
        }

        private bool m_selected;

        /// <summary>選択中かどうか</summary>
        public bool selected
        {
            get { return m_selected; }
            set
            {
                // The flag is stored before UpdateSelection and the event are triggered. Assigning
                // the same value again still re-triggers both.
                m_selected = value;
                this.sprite.UpdateSelection();

                if (value)
                {
                    OnSelect.SafeInvoke();
                }
                else
                {
                    OnUnselect.SafeInvoke();
                }
            }
        }

		/// <summary>色を設定する</summary>
		public Color color {
			// Both getter and setter pass straight through to the sprite controller.
			get { return this.sprite.color; }
			set { 
				this.sprite.color = value;
			}
		}

        /// <summary>エリア効果範囲表示</summary>
		public AreaEffectController areaEffect {
			// Fetched with GetComponent on each access.
			get { return this.GetComponent<AreaEffectController>(); }
		}

        public SpriteEffectController spriteEffect
        {
            get { return this.GetComponent<SpriteEffectController>(); }
        }

        public AreaEffectDisplayController areaEffectDisplay
        {
            get { return this.GetComponent<AreaEffectDisplayController>(); }
        }

		/// <summary>空に表示されるUI</summary>
		public BalloonController balloon {
			// Fetched with GetComponent on each access.
			get { return this.GetComponent<BalloonController>(); }
		}

        /// <summary>Balloon及びアイテムのひょうじをまとめるために作る空オブジェクト</summary>
        public Transform balloonRoot { get; private set; }

        private BackBuildingViewController m_backBuildingViewController;
        public BackBuildingViewController BackBuildingViewController
        {
            // Cached once in Awake, so it is null when the component is absent.
            get { return this.m_backBuildingViewController; }
        }

        #region Public Methods
        public void Awake()
        {
            // Creates an empty child at the building's origin to group balloons and item displays,
            // so Show and Hide can toggle them together.
            var b = new GameObject("balloonRoot");
            b.transform.parent = base.transform;
            b.transform.localPosition = Vector3.zero;
            this.balloonRoot = b.transform;

            // Fetched once here, and may be null.
            this.m_backBuildingViewController = this.GetComponent<BackBuildingViewController>();

            // 子になるBuildingHandlerを集める
            this.m_allHandlers = this.GetComponents<BuildingHandler>();
            // Capacity is preset to the total handler count, the largest the filtered list can
            // grow.
            this.m_handlers = new List<BuildingHandler>(this.m_allHandlers.Length);
            // The non-generic GetComponents overload is used because IColorProvider is an
            // interface; the results are cast to build a typed array.
            this.m_colorProviders = this.GetComponents(typeof(IColorProvider)).Cast<IColorProvider>().ToArray();
        }

        protected override void OnUpdatePosition(Vector3 posVal)
        {
            // Passes the new position to the sprite's hook first, then rebuilds the segments and
            // the balloon depth from it.
            this.sprite.hook.UpdatePosition(posVal);
            this.sprite.ReplaceSegments();
            this.sprite.RepositionBalloonZ();
        }

        public override float zOffset
        {
            // Taken from the model, so it changes whenever the model's data does.
            get { return this.model.GetZOffset(); }
        }

        public Vector2 offset
        {
            get { return this.sprite.offset; }
            set { this.sprite.offset = value; }
        }

        #endregion

        #region state

        public bool isSellable
        {
            get { return this.buildingModel.isSellable; }
        }
 
		public bool isCompletable
		{
            get
            {
                // In friend view nothing is completable, whatever the model says; the same guard
                // appears in isPromotionCompletable, isCollectable, isStorable and isMoveable.
                if (facade.session.isFriendView) return false;
                return this.buildingModel.isCompletable;
            }
		}
        public bool isPromotionCompletable
        {
            get
            {
                if (facade.session.isFriendView) return false;
                return this.buildingModel.isPromotionCompletable;
            }
        }
        
        public bool isCollectable
        {
            get
            {
                if (facade.session.isFriendView) return false;
                // This is the only one of the three completion flags that tolerates a
                // non-BuildingModel model.
                return this.buildingModel != null && this.buildingModel.isCollectable;
            }
        }
        /// <summary>完成・昇格完成・回収()に依らず、Balloonがあるかどうか
        /// 会社UIのプロパティ表示と同じ判断基準</summary>
        public bool hasBalloon
        {
            get
            {
                // Checks this building's own balloon first, then falls back to the building that
                // the promotion model is based on.
                if (this.HasBalloon()) return true;

                var promo = this.buildingModel.basePromotionModel;
                if (promo != null)
                {
                    // The building returned by Retrieve is dereferenced without a null check.
                    var promoBuilding = this.facade.Retrieve(promo);
                    return promoBuilding.HasBalloon();
                }
                else
                {
                    return false;
                }
            }
        }

        private bool HasBalloon()
        {
            // With no completion, promotion or collection pending, there is no balloon to report,
            // even when a button exists.
            if ( this.isNotActualBuilding || (!this.isCompletable && !this.isPromotionCompletable && !this.isCollectable) ) return false;

            // Takes the first Button found among the active children; inactive children are
            // skipped by default.
            var balloon = this.GetComponentInChildren<Button>();
            if (balloon == null ) return false;

            var boxCollider = balloon.GetComponent<Collider>();
            if (boxCollider == null) return false;

            // A collectable building whose collect status is NORMAL reports no balloon even when
            // its collider is enabled; for example, collectable with NORMAL gives false.
            if (isCollectable && buildingModel.GetCollectStatus() == BuildingModel.CollectStatus.NORMAL) return false;

            // The balloon counts only while its collider is enabled.
            return boxCollider.enabled;
        }

        public Button GetBalloon()
        {
            // Prefers a button on this building and otherwise looks on the promotion base
            // building; returns null when neither has one or there is no promotion model.
            var button = this.GetComponentInChildren<Button>();
            if (button != null) return button;

            var promo = this.buildingModel.basePromotionModel;
            if (promo != null)
            {
                var promoBuilding = this.facade.Retrieve(promo);
                return promoBuilding.GetComponentInChildren<Button>();
            }
            return null;
        }
        
        /// <summary>商品アイコンを表示する場合はバルーン非表示になるので、そのBalloonが有効かどうか</summary>
        public bool hasProductBalloon
        {
            get
            {
                if (facade.session.isFriendView) return false;

                // A completable building is excluded, so a completion balloon is never reported as
                // a product balloon.
                if (this.isNotActualBuilding || isCompletable) return false;

                var balloon = this.GetComponentInChildren<Button>();
                if (balloon == null) return false;
                // Unlike HasBalloon, this also requires the button's GameObject to be active in
                // the hierarchy.
                if (!balloon.gameObject.activeInHierarchy) return false;

                var boxCollider = balloon.GetComponent<Collider>();
                if (boxCollider == null) return false;
                if (!boxCollider.enabled) return false;

                // Only buttons named ItemIcon or CoinIcon count as product balloons.
                return balloon.name == "ItemIcon" || balloon.name == "CoinIcon";
            }
        }

        /// <summary>BuildingHandlerが空いていると表示する見た目はあるが処理はされていない行</summary>
        public bool isNotActualBuilding
        {
            get
            {
                // True for any model that is not a BuildingModel, including a null model.
                return !(this.model is BuildingModel);
            }
        }

        /// <summary>BuildingModel.Emittedを焚かないやつ</summary>
        public bool isTemporary
        {
            get
            {
                // A type test on the model only.
                return this.model is TemporaryBuildingModel;
            }
        }

		public bool isTouchable
		{
			get { 
                bool result = true;
                // In a multiplayer session, an unfinished building owned by another user is
                // untouchable. A finished one, or any building outside multiplayer, stays
                // touchable.
                if (Session.current.isMulti && buildingModel != null && !buildingModel.completed && !buildingModel.user.IsSameUser(facade.currentUser))
                {
                    result = false;
                }
                return result;
            }
		}

		public bool isStorable
		{
			get
            {
                if (facade.session.isFriendView) return false;
                // The model decides, given the current user; a non-BuildingModel model is never
                // storable.
                return this.buildingModel != null && buildingModel.IsStorable(facade.currentUser);
            }
		}

        /// <summary>チームマルチ時用の移動不可能の建物でも動ける</summary>
        public bool pretendMoveable
        {
            get
            {
                var model = buildingModel;
                // True only in team multiplayer, for a BuildingModel whose type is not moveable.
                return Session.current.isTeamMulti && model != null && !model.def.type.isMoveable;
            }
        }

		public bool isMoveable
		{
			get
            {
                if (facade.session.isFriendView) return false;
                // Also blocked while the storage animation runs, even when the model allows the
                // move.
                return this.buildingModel != null && buildingModel.IsMoveable(facade.currentUser) && !IsStorageAnimating;                
            }
        }

        #endregion

		public void Initialize(GridFacade fac, IBuildingModel bmodel, BuildingConfig bconfig)
		{
            // Raising the counter first makes any asset job scheduled by an earlier Initialize
            // discard itself.
            ++m_context;

            // レイヤー設定。道はLayerManager.GridBGを使用する
            GameObjectExtensions.SetLayerRecursively(gameObject, bmodel.isRoad ? LayerManager.GridBG : LayerManager.Grid);

			// The model must be assigned before InitializeHandlers, which passes it to
			// IsCapableFor and Initialize.
			this.model = bmodel;
			this.config = bconfig;

			this.InitializeHandlers();

			// Unsubscribed again in OnDestroy, which also runs on pool release.
			bmodel.OnEvent += HandleEvent;

			// Refreshがtransformを変更する可能性があるのでparentを設定しておく必要がある
			this.transform.parent = fac.transform;

			// Modelの値を使用して位置を更新する
			this.Reposition();

			// Modelの値を使用してGameObjectを更新する
            this.Refresh(new BuildingModel.Event(bmodel));

            // Comes last, so the asset job captures the m_context value that was raised above.
            this.UpdateAssetHolding(bconfig.unpack);
		}

        private void UpdateAssetHolding(bool unpack)
        {
            // Non-BuildingModel models and object-type buildings get no background asset loading.
            if (this.buildingModel != null && !buildingModel.def.type.isObject)
            {
                // For example, Initialize raises the context to 3 and schedules the job. If the
                // building is released before the job runs, OnDestroy raises it to 4, and the
                // callback sees 3 != 4 and returns without touching the holder.
                var ctx = this.m_context;
                SingletonBehaviour<GridFacade>.Instance.ScheduleBackground(() =>
                {
                    if (ctx != this.m_context) return;

                    // Each pair from GetRequiredAssets becomes one sprite request generator,
                    // carrying the unpack flag from the config.
                    this.m_assetHolder.Set(this.buildingModel.GetRequiredAssets().Select(x => new BuildingSpriteRequester.Generator(x.first, x.second, unpack)));
                });
            }
        }

        /// <summary>
        /// Unity calls this when the object is destroyed, and OnRelease calls it directly, so it
        /// must tolerate a model that is already null and run repeatedly.
        /// </summary>
        protected void OnDestroy()
		{ 
			if (this.model != null)
			{
				this.model.OnEvent -= HandleEvent;
				this.model = null;
			}
            // Raising the counter invalidates pending background asset jobs even when no model was
            // bound.
            ++m_context;
            this.m_assetHolder.Dispose();

            this.DestroyEffectAreaPlane();
		}

        #region EventHandling

		private void Refresh(BuildingModel.Event evt)
		{
            // Color providers are gathered again, presumably because the components present can
            // change when this event type arrives.
            if (evt.type == BuildingModel.EventType.COME_USER_AREA)
            {
                m_colorProviders = this.GetComponents(typeof(IColorProvider)).Cast<IColorProvider>().ToArray();
            }

            // Events queue up so that several arriving before the delayed call are handled
            // together in one ProcessEvents pass.
            m_events.Enqueue(evt);

            // Stepを飛ばさないために優先的に行う
            DelayedCall.Schedule(() => ProcessEvents());
		}

        public void ProcessEvents()
        {
            if (!enabled) return;

            // The !this test uses Unity's destroyed-object check, so a delayed call that lands
            // after destruction does nothing.
            if (m_events.Count == 0 || !this) return;

            // The building is repositioned once per batch, before any handler sees the events.
            this.Reposition();

            // Every dispatch in this pass is stamped with the same frame number, however many
            // events were queued.
            var frame = Time.frameCount;
            while (m_events.Count > 0)
            {
                var evt = m_events.Dequeue();
                // Each queued event goes, in order, to every capable handler whose ShouldDispatch
                // returns true at that moment.
                foreach (var h in m_handlers)
                {
                    // 有効な場合にのみ処理する
                    if (h.ShouldDispatch())
                    {
                        // Update関数の代わりにこれを使用する
                        try
                        {
                            h.OnUpdateBuilding(evt);
                        }
                        catch (System.Exception ex)
                        {
                            // The exception is reported and logged, but the loop continues, so one
                            // failing handler does not block the others or the remaining events.
                            ExceptionDebugger.DetectUnsupportedException(ex);
                            Logger.Error("{0}", ex);
                        }
                        finally
                        {
                            // 何回も処理されないように記録する
                            h.dispatchedAt = frame;
                        }
                    }
                }
            }
        }
        #endregion

        public void InitializeHandlers()
		{
			// Rebuilds the capable list from scratch, so calling this again after the model
			// changes does not duplicate handlers.
			this.m_handlers.Clear();
			foreach (var h in this.m_allHandlers)
			{
                if (!h.IsCapableFor(model))
                {
                    // 無効なハンドラは非表示
                    h.Invalidate();
                    continue;
                }
				this.m_handlers.Add(h);

				// Handlers are initialized in the order GetComponents returned them.
				h.Initialize(this.model);
			}
		}

        /// <summary>ハンドラにイベントを知らせて更新を行うよう伝える</summary>
        public void InvokeHandlers(BuildingModel.Event evt)
        {
            // Unlike ProcessEvents, this dispatches at once, with no ShouldDispatch check, no
            // exception guard and no dispatchedAt stamp.
            foreach (var h in this.m_handlers)
            {
                // Unity's bool conversion skips handlers that were destroyed.
                if (h) 
                {
                    if (h.invalidated) continue;
                    h.OnUpdateBuilding(evt);
                }
            }
        }

        private void HandleEvent(BuildingModel.Event evt)
        {
            // Every model event goes through Refresh, so handlers see it on the delayed pass, not
            // during the model's own call.
            Refresh(evt);
        }

        #region action

        public void ProduceStart(BuildingProductItemDef item)
        {
            // The actions below use buildingModel without a null check, so they assume a real
            // BuildingModel is bound.
            facade.currentUser.ProduceStart(buildingModel, item);
        }

        public void ProduceCollect()
        {
            facade.currentUser.ProduceComplete(buildingModel);
        }

        public void Complete()
        {
            facade.currentUser.Complete(buildingModel, facade.features);
        }

        public void Collect()
        {
            facade.currentUser.Collect(buildingModel);
        }

        public void CollectItem(Def<ItemDef>.Ref item, int count, System.DateTime collectedAt)
        {
            facade.currentUser.CollectItem(buildingModel, item, count, collectedAt);
        }

        public void PromoteComplete()
        {
            facade.currentUser.PromoteComplete(this.buildingModel);
        }

        public void PromoteCompleteNow(bool changeGold = false)
        {
            // The gold price comes from the remaining promotion time; the IsPayable result is both
            // tested as a condition and passed to ShowInsufficient when it fails.
            var price = PriceModel.TimeBoostGold(this.buildingModel.promotionTimeRemainings);

            var result = this.facade.currentUser.IsPayable(price);
            if (result)
            {
                this.facade.currentUser.PromoteCompleteNow(this.buildingModel, price, this.facade.features);

                // Assumes a CompleteEffectController exists; without one this line throws after
                // the purchase has already been made.
                GetComponent<CompleteEffectController>().ShotComplete();
                if (changeGold)
                {
                    // Only when changeGold is set is the displayed gold offset lowered by the
                    // price.
                    this.facade.currentUser.goldOffset -= (int)price.gold;
                    this.facade.currentUser.SetDirty();//goldOffsetだけだと適応されないので
                }
            }
            else
            {
                GameUI.Instance.ShowInsufficient(result);
            }
        }

        public void FasterPromoteTime(List<ItemModel> tickets)
        {
            // A ticket-only price with zero for the three numeric amounts; the tickets alone pay
            // for the speed-up.
            var price = new PriceModel(0, 0, 0, tickets);
            this.facade.currentUser.FasterPromotion(this.buildingModel, price, this.facade.features);

            GetComponent<CompleteEffectController>().ShotComplete();
        }

        /// <summary>プレイヤーに建物をタップされた時に発生する処理を実行する</summary>
		public void Tap()
		{
			// Handlers marked invalidated are skipped; the tap effect plays afterwards regardless.
			foreach (var h in this.m_handlers)
			{
                if (h.invalidated) continue;
                h.OnTap();
            }

            StartTapEffect();
		}

        public void StartTapEffect()
        {
            var ba = GetComponent<BuildingAnimationPlayer>();
            // Both effect components are optional here, unlike the unchecked GetComponent calls in
            // CompleteNow and PromoteCompleteNow.
            if (ba) ba.PlaySelectAnimation();

            var completeEffect = GetComponent<CompleteEffectController>();
            if (completeEffect) completeEffect.ShotTapEffect();
        }

        public void CompleteNow(bool changeGold = false)
        {
            // Follows the same pattern as PromoteCompleteNow, but the price is based on the
            // remaining build time.
            var price = PriceModel.TimeBoostGold(this.buildingModel.buildingTimeRemainings);

            var result = this.facade.currentUser.IsPayable(price);
            if (result)
            {
                this.facade.currentUser.CompleteNow(this.buildingModel, price, this.facade.features);

                GetComponent<CompleteEffectController>().ShotComplete();
                if (changeGold)
                {
                    this.facade.currentUser.goldOffset -= (int)price.gold;
                    this.facade.currentUser.SetDirty();//goldOffsetだけだと適応されないので
                }
            }
            else
            {
                GameUI.Instance.ShowInsufficient(result);
            }
        }

        public void FasterCompleteTime(List<ItemModel> tickets)
        {
            var price = new PriceModel(0, 0, 0, tickets);
            this.facade.currentUser.FasterComplete(this.buildingModel, price, this.facade.features);

            GetComponent<CompleteEffectController>().ShotComplete();
        }

        public void CancelBuild()
        {
            this.facade.currentUser.Cancel(buildingModel);
        }

        public void CancelBuyout()
        {
            // Cancels only the most recent buyout recorded for this building.
            var buyout = Session.current.buyouts.GetLatestBuyoutModel(this.buildingModel);
            facade.currentUser.BuyoutCancel(buyout);
        }

        public void BoostFishing()
        {
            // Nothing happens, not even the insufficient-funds UI, when fishing cannot be boosted.
            if (this.buildingModel.isFishingBoostable)
            {
                // Only affordability is checked here; the boost itself runs on the model, not on
                // currentUser.
                var payable = this.facade.currentUser.IsPayable(PriceModel.TimeBoostGold(this.buildingModel.fish.remainingFishing));
                if (payable)
                {
                    this.buildingModel.BoostFishing();
                }
                else
                {
                    GameUI.Instance.ShowInsufficient(payable);
                }
            }
        }

        public void FasterFishing(List<ItemModel> tickets)
        {
            if (this.buildingModel.isFishingBoostable)
            {
                this.buildingModel.FasterFishing(tickets);
            }
        }

        public void BoostCoin()
        {
            if (this.buildingModel.isBoostable)
            {
                // The price is based on the model's increaseTime.
                var payable = this.facade.currentUser.IsPayable(PriceModel.TimeBoostGold(this.buildingModel.increaseTime));
                if (payable)
                {
                    facade.currentUser.BoostCoin(buildingModel);
                }
                else
                {
                    GameUI.Instance.ShowInsufficient(payable);
                }
            }
        }

        public void FasterCoin(List<ItemModel> tickets)
        {
            var price = new PriceModel(0, 0, 0, tickets);
            if (this.buildingModel.isBoostable)
            {
                // Runs only when the building is boostable; otherwise the tickets are not used.
                this.facade.currentUser.FasterCoin(this.buildingModel, price);
            }
        }

        public static void BoostAllCoin(BoostAllCoinAction action)
        {
            var facade = SingletonBehaviour<GridFacade>.Instance;
            var price = action.price;
            // A price with no gold does nothing at all, so ticket-only or zero-cost actions are
            // ignored here.
            if (price.gold > 0)
            {
                var payable = facade.currentUser.IsPayable(price);
                if (payable)
                {
                    facade.currentUser.BoostAllCoin(action);

                    var list = action.buildings.Values(facade.currentUser.buildings);
                    // The coroutine runs on the facade because this method is static and has no
                    // building instance of its own.
                    facade.StartCoroutine(BoostAllEffect(action.coin, list.Select(x => facade.Retrieve(x)).ToList()));
                }
                else
                {
                    GameUI.Instance.ShowInsufficient(payable);
                }
            }
        }

        private static IEnumerator BoostAllEffect(int numCoin, List<Building> builds)
        {
            // A single coin burst plays at the camera's centre before the per-building effects
            // start.
            Singleton<CollectCoinEffect>.I.Shot(GridFacade.GridToWorld(SingletonBehaviour<GridCamera>.Instance.centerPos), new PriceModel(numCoin, 0, 0));

            foreach (var build in builds)
            {
                SingletonBehaviour<GridFacade>.Instance.PlayGoldUseEffect(build);

                var coin = build.GetComponent<RewardEffectController>();
                coin.ShotCoinEffect(true, 6, false);

                // Yielding 0 spreads the per-building effects over successive frames, one building
                // each frame.
                yield return 0;
            }
        }

        public void BoostActiveSkill()
        {
            if (this.buildingModel.isBoostable)
            {
                // The price is based on the remaining active-skill time.
                var payable = this.facade.currentUser.IsPayable(PriceModel.TimeBoostGold(this.buildingModel.activeSkillRemainings));
                if (payable)
                {
                    this.facade.currentUser.BoostActiveSkill(this.buildingModel);
                }
                else
                {
                    GameUI.Instance.ShowInsufficient(payable);
                }
            }
        }

        public void FasterActiveSkill(List<ItemModel> tickets)
        {
            if (this.buildingModel.isBoostable)
            {
                var price = new PriceModel(0, 0, 0, tickets);
                facade.currentUser.FasterActiveSkill(this.buildingModel, price);
            }
        }

        public void BoostProduct()
        {
            var start = buildingModel.productItem.GetStartedAt(buildingModel);
            // The elapsed production time is scaled by the production speed. For example, 200
            // seconds since the start at speed 1.5 counts as 300 seconds, so a 600-second item has
            // 300 seconds left.
            var elapsed = (TimeProvider.time - start).Mul(buildingModel.speedForProduce);
            var remainings = buildingModel.productItem.GetItem(0).time - elapsed;//量産は一種しかカブらない

            var price = PriceModel.TimeBoostGold(remainings);
            // When the remaining time costs no gold, the method returns quietly, without charging
            // or showing UI.
            if (price.gold == 0)
            {
                return;
            }

            var payable = facade.currentUser.IsPayable(price);
            if (payable)
            {
                facade.currentUser.BoostProduct(buildingModel);
            }
            else
            {
                GameUI.Instance.ShowInsufficient(payable);
            }
        }

        public void FasterProduct(List<ItemModel> tickets)
        {
            var price = new PriceModel(0, 0, 0, tickets);
            facade.currentUser.FasterProduct(buildingModel, price);
        }

        public void BoostCollectItem()
        {
            // There is no zero-price shortcut here, unlike BoostProduct.
            var elapsed = buildingModel.timeElapsedForProduce;
            var remainings = buildingModel.GetGenerateItem().time - elapsed;

            var price = PriceModel.TimeBoostGold(remainings);
            var result = facade.currentUser.IsPayable(price);
            if (result)
            {
                this.facade.currentUser.BoostCollectItem(buildingModel);
            }
            else
            {
                GameUI.Instance.ShowInsufficient(result);
            }
        }

        public void FasterCollectItem(List<ItemModel> tickets)
        {
            var price = new PriceModel(0, 0, 0, tickets);
            this.facade.currentUser.FasterCollectItem(this.buildingModel, price);
        }

        private void PlayReleaseSE()
        {
            // Plays the building's own category sound and the obstacle-clearing sound together.
            Singleton<SoundManager>.Instance.PlaySE(buildingModel.def.sound, -1f, 0f, false); // 建物カテゴリに依存した音

            Singleton<SoundManager>.Instance.PlaySE("127_e_clear_obstacles", -1f, 0f, false); // 障害物除去専用SE
        }

		public void Release()
		{
            // Only blank buildings can be released; any other model only logs an error.
            if (this.buildingModel is BlankBuildingModel)
			{
                PlayReleaseSE();

                // The first needed item from the definition is passed as the release item.
                var deleteItemDefine = this.buildingModel.def.needItems.FirstOrDefault();
                this.facade.currentUser.Release(this.buildingModel, deleteItemDefine.Reference);
			}
			else
			{
				var logger = new Logger("Buidlings");
                logger.Error("ユーザーの建物除去できません");
			}
		}

        /// <summary>
        /// No model type check is made here, unlike in Release.
        /// </summary>
        public void ReleaseWithGold(int gold)
        {
            PlayReleaseSE();

            var deleteItemDefine = this.buildingModel.def.needItems.FirstOrDefault();
            this.facade.currentUser.ReleaseWithGold(this.buildingModel, deleteItemDefine.Reference, gold);
        }

        public void DamageToObstacle(int gold)
        {
            if (this.buildingModel is BlankBuildingModel)
            {
                var deleteItemDefine = this.buildingModel.def.needItems.FirstOrDefault();

                // A positive gold amount releases with gold; zero or less releases with the
                // required item. Neither path plays the release sounds.
                if (gold > 0)
                {
                    this.facade.currentUser.ReleaseWithGold(this.buildingModel, deleteItemDefine.Reference, gold);
                }
                else
                {
                    this.facade.currentUser.Release(this.buildingModel, deleteItemDefine.Reference);
                }
            }
            else
            {
                var logger = new Logger("Buidlings");
                logger.Error("cannot add damage to user building.");
            }
        }

        public void Sale()
        {
            this.facade.currentUser.Sale(this.buildingModel);
        }
        
        public void Store()
        {
            // Pending hunting state is sent before storing, and storing runs whether or not
            // hunting exists.
            if (this.buildingModel.hunting != null)
            {
                this.facade.currentUser.HuntUpdate(this.buildingModel.hunting, this.buildingModel);
            }

			this.facade.currentUser.Store(this.buildingModel);
		}

        public void HuntTap()
        {
            var requestUserModel = facade.loginUser; // 自分以外が行ってもサーバーで失敗する

            // The request goes out as loginUser, while currentUser is passed as the third
            // argument.
            requestUserModel.HuntTap(buildingModel, buildingModel.hunting, facade.currentUser);
        }

        public void HuntSearch()
        {
            var requestUserModel = facade.loginUser; // 自分以外が行ってもサーバーで失敗する

            requestUserModel.HuntSearch(buildingModel, facade.session.hunt, facade.currentUser);
        }

		public void SetHighlight(float time)
		{
            sprite.Highlight(time);
		}

        public void TryStorage(bool normal, System.Action onOk)
        {
            // The capacity check comes first, so a full storage blocks every later warning and
            // never calls onOk.
            if (!facade.currentUser.storageBuildings.Addable(buildingModel.buildingParam, 1))
            {
                // In multiplayer the user gets a plain alert; otherwise they are offered a dialog
                // to expand storage. Neither path calls onOk.
                if (facade.session.isMulti)
                {
                    var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT_ERROR);
                    GameUI.Instance.ShowAlertDialog(message, () => { });
                }
                else
                {
                    var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT);
                    GameUI.Instance.ShowConfirmPanel(message, () =>
                    {
                        GameUI.Instance.ShowExpandBuildingStorage();
                    }, () => { });
                }
            }
            else if (buildingModel.HasShippingSkill())
            {
                // 出荷効果建設物をしまう
                var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_SHIPPING);
                // Each warning branch calls onOk only when the user confirms; the first matching
                // condition wins, in the order written.
                GameUI.Instance.ShowConfirmPanel(message, onOk, () => { });
            }
            else if (buildingModel.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().Any())
            {
                var message = GameString.GetString(Message.Common_msg.AUTO_COLLECT_ABILITY_STORAGE_ALERT);
                GameUI.Instance.ShowConfirmPanel(message, onOk, () => { });
            }
            else if (buildingModel.IsCoinSupplier())
            {
                // コイン生産する建設物をしまう
                var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_COIN);
                GameUI.Instance.ShowConfirmPanel(message, onOk, () => { });
            }
            else if (buildingModel.IsProductSupplier() || buildingModel.HasGenerateItem())
            {
                // アイテム生産する建設物ならしまう
                var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_ITEM);
                GameUI.Instance.ShowConfirmPanel(message, onOk, () => { });
            }
            else if (buildingModel.HasActiveSkill())
            {
                // アクティブスキル建設物をしまう
                var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_ACTIVE_SKILL);
                GameUI.Instance.ShowConfirmPanel(message, onOk, () => { });
            }
            else if (buildingModel.isMiningFever)
            {
                // マイニングフィーバーしまう
                var message = GameString.GetString(Message.Common_msg.MINING_FEVER_STORAGE);
                GameUI.Instance.ShowConfirmPanel(message, onOk, () => { });
            }
            else
            {
                // A building with none of the listed traits is stored without a prompt.
                onOk();
            }
        }

        /// <summary>影響範囲があるかどうか</summary>
        public bool IsValidEffectArea()
        {
            var effectRange = this.model.effectRange;
            // Each dimension is truncated to an int first, so a range of (0.5, 0) counts as no
            // effect area.
            return (int)effectRange.x > 0 || (int)this.model.effectRange.y > 0;
        }

        /// <summary>アイテムの影響範囲を表示する四角い板を生成する</summary>
        public void CreateEffectAreaPlane()
        {
            // フレンドマルチでは消す
            if (Session.current.isFriendView) return;

            if (this.m_effectRectPlane == null)
            {
                // Instantiated once and reused across calls, until DestroyEffectAreaPlane releases
                // it.
                this.m_effectRectPlane = ((GameObject)Instantiate(Resources.Load("Common/FieldRangeEffect"))).GetComponent<FieldRangeEffect>();
            }

            // The sign of GetPeople picks the plane type: positive gives 0, negative gives 1 and
            // zero gives 2. For example, -3 gives type 1 with DownEffectColor, while 0 gives type
            // 2 with NeutralEffectColor.
            var type = (FieldRangeEffect.Type)(this.model.GetPeople() != 0 ? (this.model.GetPeople() >= 0 ? 0  : 1) : 2);
            var color = this.model.GetPeople() >= 0 ? (this.model.GetPeople() != 0 ? facade.buildingParameters.color.UpEffectColor : facade.buildingParameters.color.NeutralEffectColor) : facade.buildingParameters.color.DownEffectColor;
            // Setup receives the effect area, colour and type, and UpdateRect then fits the plane
            // to both the effect area and the building's own area.
            this.m_effectRectPlane.Setup(this.m_model.GetEffectArea(), color, type);
            this.m_effectRectPlane.UpdateRect(this.m_model.GetEffectArea(), this.m_model.GetArea());
        }

        /// <summary>アイテムの影響範囲の板を破壊する</summary>
        public void DestroyEffectAreaPlane()
        {
            // Safe to call repeatedly; OnDestroy calls it on every teardown.
            if (this.m_effectRectPlane == null) return;

            Destroy(this.m_effectRectPlane.gameObject);
            this.m_effectRectPlane = null;
        }

        public void Show()
        {
            if (buildingModel != null)
            {
                // Show and Hide pair an unlock with a lock on the model's visibilityLock; for
                // non-BuildingModel models they only toggle balloonRoot.
                buildingModel.visibilityLock.Unlock();
            }
            this.balloonRoot.gameObject.SetActive(true);
        }

        public void Hide()
        {
            if (buildingModel != null)
            {
                buildingModel.visibilityLock.Lock();
            }
            this.balloonRoot.gameObject.SetActive(false);
        }

        public UserModel SearchOwnerUserModel()
        {
            // Returns null when no user in the session has the owner's id.
            return Session.current.allUsers.FirstOrDefault(u => buildingModel.user.id == u.id);
        }

        public void Emit()
        {
            if (this.buildingModel != null)
            {
                // Ignored for non-BuildingModel models; otherwise the model is asked to emit an
                // event of type NONE.
                this.buildingModel.Emit(BuildingModel.EventType.NONE);
            }
        }

        #endregion
    }
}
