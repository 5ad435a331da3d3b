/*
 * Places a building bought from the store on the grid. A temporary building and its ground marker
 * move with touch drags, field taps and rotation, and the construct buttons confirm or cancel the
 * placement. SetupInputMode subscribes the input and button handlers, and LeaveImpl removes them
 * and destroys the temporary objects. Initialize supplies the store item and temporary objects
 * that the other members read. Confirming checks purchase and placement, may ask for BP, then
 * BuildAndAnimate drops the building and BuildStart raises OnComplete. When continuous building is
 * allowed and affordable, the same temporary building moves to a free neighbouring cell for the
 * next placement instead of leaving plotting mode.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;
using President.App;
using President.Models;
using Assets.Game.Scripts.System.UI;
using President.Models.Defs;
using President.Views;

namespace President.Grid
{
    public class BuildingPlotter: BuildingManipulator
    {
        /// <summary>
        /// True only while the temporary building itself is being dragged; Update follows the touch
        /// only in that state.
        /// </summary>
        private bool m_grabbing;

        protected override void SetupInputMode()
        {
            SingletonBehaviour<LayerManager>.Instance.PlottingMode();

            gridInput.SetMode(
                tap: true,
                drag: true,
                select: true,
                touch: true,
                visitorModeSelect: true
            );
            
            IFilterableExtensions.SetFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
            gridInput.OnGrabBuilding += OnGrab;
            gridInput.OnRelease += OnRelease;
            gridInput.OnSelectBuilding += OnSelect;
            gridInput.OnSelectField += OnSelectField;

            // The handlers are given by name, so these strings must match the method names below
            // if those methods are renamed.
            InjectHandler(GameUI.Instance.ConstructButton.Rotation, "__OnRotate");
            InjectHandler(GameUI.Instance.ConstructButton.Attept, "__OnAttept");
            InjectHandler(GameUI.Instance.ConstructButton.Cancel, "__OnCancel");

        }

        /// <summary>
        /// Starts as an empty delegate, so it is never null and can be raised without subscribers.
        /// </summary>
        public event Action<Vector2, bool, bool> OnComplete = (x,y,z) => {};

	    /// <summary>
	    /// Set once the player accepts repeated gold purchases, so BuildStart stops asking on each
	    /// later placement; cancel and the end of the sequence reset it.
	    /// </summary>
	    private bool m_confirmedContinuousBuildByGold;
	    /// <summary>
	    /// Running estimate of gold left during a continuous sequence, reduced by the price once
	    /// per placement in BuildStart.
	    /// </summary>
	    private int m_estimateRemainGold;
        /// <summary>
        /// Grid position of the previous placement in a continuous sequence; Vector2.zero means no
        /// previous placement.
        /// </summary>
        private Vector2 m_last = Vector2.zero;

        /// <summary>
        /// Last m_model.pos seen in Update, used to react only when that position changes.
        /// </summary>
        private Vector2 m_lastPos;

        private IBuildingStoreItem m_store;
        public IBuildingStoreItem storeItem { get { return m_store; } }

	    /// <summary>
	    /// World offset from the touch point to the building's origin, so the building keeps its
	    /// place under the finger instead of jumping to it.
	    /// </summary>
	    private Vector3 m_grabOffset;
	    
	    public override void LockEvent()
        {
            SingletonBehaviour<Main>.Instance.eventQueue.Lock();
        }

        public override void UnlockEvent()
        {
            SingletonBehaviour<Main>.Instance.eventQueue.Unlock();
        }
	    protected virtual CheckBuyableResult isBuyable
	    {
		    // When the BUY_FREE flag indexes to false, the check is skipped and purchase counts as
		    // succeeded.
		    get { return !facade.features[FeatureType.BUY_FREE] ? CheckBuyableResult.Succeeded : facade.currentUser.IsBuyable(m_store); }
	    }
        
		/// <summary>
		/// The checks run in order: a failed purchase check blocks, roads always allow it even
		/// during the tutorial, the tutorial blocks, and otherwise both the definition flag and the
		/// player preference must be on.
		/// </summary>
		protected virtual bool canContinuously
        {
            get
            {
                if (!isBuyable)
                {
                    return false;
                }

                if (m_model.isRoad)
                {
                    return true;
                }
                
                if (SingletonBehaviour<Tutorial.TutorialController>.Instance.processing)
                {
                    return false;
                }

                return m_model.def.canPlaceContinuously && SingletonBehaviour<Main>.Instance.playerPrefsModel.enableBuildContinuously;
            }
        }

        private void ShowUI()
        {
            // Int32.MaxValue stands for an unlimited count when the definition does not allow
            // continuous placement.
            var remain = Int32.MaxValue;
            if (m_model.def.canPlaceContinuously)
            {
                remain = currentUser.GetBuyableNum(m_store.building, Session.current);
            }
            
            // If HIDE_PLOT_BUTTON is not available, the construct buttons stay hidden, although
            // the count above is already computed.
            if (!SingletonBehaviour<GridFacade>.Instance.features[Models.FeatureType.HIDE_PLOT_BUTTON].isAvailable)
                {
                return;
            }

            GameUI.Instance.ConstructButton.Show(
                !m_temporaryBuilding.model.isRoad,
                false,
                false,
                false,
                remain
            );
        }

        private void HideUI()
        {
            GameUI.Instance.ConstructButton.Hide();
        }

        protected override void LeaveImpl()
        {
            ReleaseSpriteHolder();
            HideUI();
            IFilterableExtensions.RemoveFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
            gridInput.OnGrabBuilding -= OnGrab;
            gridInput.OnRelease -= OnRelease;
            gridInput.OnSelectBuilding -= OnSelect;
            gridInput.OnSelectField -= OnSelectField;
			// The mobs are shown again only when a MobController instance exists.
			if(global::Singleton<MobController>.Instance != null)
            	global::Singleton<MobController>.Instance.ShowAllMob();
            UnityEngine.Object.Destroy(m_temporaryBuilding.gameObject);
            UnityEngine.Object.Destroy(m_temporaryGround.gameObject);
            base.LeaveImpl();
        }

        private void OnGrab(Building building, Vector2 screenPos)
        {
            // Grabbing any other building leaves m_grabbing false, so Update does not move the
            // temporary building.
            m_grabbing = building == m_temporaryBuilding;
            RequestUpdateState();
            Vector3 grabPos = gridCamera.ScreenToWorld(screenPos);
            Vector3 buildingPos = GridFacade.GridToWorld(building.pos);
            // For example, a building at world (10,5) grabbed at (12,6) gives an offset of
            // (-2,-1), so a touch at (15,6) places it at (13,5).
            m_grabOffset = buildingPos - grabPos;
            m_grabOffset.z = 0;
        }

        private BuildingSpriteHolder m_stillSpriteHolder;

        public void Initialize(IBuildingStoreItem store, TemporaryBuildingModel model, Building tempBuild, FieldRange tempGround, bool grabbing, Vector3 grabOffset)
        {
            Initialize(model, tempBuild, tempGround);
            // Enables the colour of every IColorProvider under the temporary building before the
            // first state update.
            var colorProviders = m_temporaryBuilding.GetComponentsInChildren(typeof(IColorProvider)).Cast<IColorProvider>();
            foreach (var provider in colorProviders)
            {
                provider.color.enabled = true;
            }
            m_store = store;
            m_grabbing = grabbing;
            m_grabOffset = grabOffset;
            ShowUI();
            UpdateState();
            // The collider grows by 1/max side; a 2×3 shape gives a scale of 1.33.
            m_temporaryBuilding.sprite.SetColliderScale(Vector3.one * (1f + 1f / Mathf.Max(m_model.shape.x, m_model.shape.y)));
            SetColliderPosition();
            m_model.floatPos = ClampPosition(m_model.floatPos);

            HideAllBuildings();

            facade.currentUser.missions.StartPlot(store.building);
			global::Singleton<MobController>.Instance.HideAllMob();
            facade.currentUser.SetDirty();
            // The sprite loads asynchronously. If the plotter is no longer active when it arrives,
            // it is released at once; otherwise ReleaseSpriteHolder frees it on leave.
            SingletonBehaviour<BuildingSpriteLoader>.Instance.Load(model.stillBaseAsset, model.stillMaterialAsset, x =>
            {
                if (isActiveState)
                {
                    m_stillSpriteHolder = x;
                }
                else
                {
                    SingletonBehaviour<BuildingSpriteLoader>.Instance.RequestRelease(x);
                }
            });
			m_temporaryBuilding.GetComponent<Grid.BuildingHandlers.MoveArrowViewController>().Show();
        }

        void ReleaseSpriteHolder()
        {
            if (m_stillSpriteHolder != null)
            {
                SingletonBehaviour<BuildingSpriteLoader>.Instance.RequestRelease(m_stillSpriteHolder);
                m_stillSpriteHolder = null;
            }
        }

        protected virtual void SetColliderPosition()
        {
            // Uses the same scale as Initialize; scale − 1 equals 1/max side.
            var scale = 1f + 1f / Mathf.Max(m_model.shape.x, m_model.shape.y);

            float x;
            Vector3 v;
            if (!m_model.rotation)
            {
                // min + |x−y| equals the longer side. For 2×3 this gives 5, then 5/3 − 1/3 = 4/3,
                // so the offset is (−33.3, 0).
                x = (Mathf.Min(m_model.shape.x, m_model.shape.y) + Mathf.Abs(m_model.shape.x - m_model.shape.y)) * 2 - 1;
                x *= scale - 1;
                x -= scale - 1;

                v = new Vector3(x * -25f, 0.0f, 0.0f);
            }
            else
            {
                // max − |x−y| equals the shorter side. For 2×3 this gives 3, then 3/3 − 1/3 = 2/3,
                // so the offset is (−16.7, −12.5) after the shift of the y−x difference.
                x = (Mathf.Max(m_model.shape.x, m_model.shape.y) - Mathf.Abs(m_model.shape.x - m_model.shape.y)) * 2 - 1;
                x *= scale - 1;
                x -= scale - 1;
         
                v = new Vector3(x * -25f, -(m_model.shape.y-m_model.shape.x) * 12.5f, 0.0f);
            }

            m_temporaryBuilding.sprite.SetColliderPosition(v);
        }

        public override void Update()
        {
            base.Update();

            if (!m_grabbing)
            {
                return;
            }

            if (gridInput.lastTouches == null || gridInput.lastTouches.Length == 0)
            {
                return;
            }
            // Only the first touch drives the drag; the grab offset is added before clamping to
            // the field.
            Vector2 screenPos = gridInput.lastTouches[0].position;
            Vector3 holdPos = gridCamera.ScreenToWorld(screenPos);
            holdPos += m_grabOffset;
            m_model.floatPos = ClampPosition(GridFacade.WorldToGrid(holdPos));

            // Comparing m_model.pos means the state refresh and the move sound fire only when that
            // position changes, not on every frame of the drag.
            if (m_lastPos != m_model.pos)
            {
                m_lastPos = m_model.pos;
                RequestUpdateState();
                Singleton<SoundManager>.Instance.PlaySE("050_e_build_move");
            }
        }

        public void OnRelease()
        {
            m_grabbing = false;
            ShowUI();
			// Re-shows the buttons that HideUI or a drag may have hidden, with their entry
			// animation.
			GameUI.Instance.ConstructButton.FrameIn();
        }

        private void OnSelectField(global::Grid g)
        {
            if (g == null)
            {
                return;
            }

            // Round-trips through world space so ClampPosition receives grid coordinates in the
            // same form as in Update; the camera then pans to the clamped spot in 0.2 s.
            Vector3 worldPos = GridFacade.GridToWorld(new Vector3(g.X, g.Y, 0f));
            m_model.floatPos = ClampPosition(GridFacade.WorldToGrid(worldPos));
            gridCamera.MoveTo(
                GridFacade.GridToWorld(m_model.floatPos),
                0.2f,
                President.Tweening.Methods.linear
            );
            RequestUpdateState();
        }

        protected virtual void OnSelect(Building obj, bool enableAnimation)
        {
	        // The tapped building is ignored: the touch is rounded to the nearest cell and handled
	        // like a field tap, so tapping an existing building moves the plot there.
	        Vector3 v = gridCamera.ScreenToWorld(gridInput.lastTouches[0].position);
	        Vector3 pos = GridFacade.WorldToGrid(v);
	        pos.x = Mathf.Round(pos.x);
	        pos.y = Mathf.Round(pos.y);
	        OnSelectField(new global::Grid((int)pos.x, (int)pos.y));
        }
        
        protected void __OnAttept()
        {
            var buyable = isBuyable;
            var placable = isPlacable;

            // The purchase check comes before placement, so only the first failure is reported.
            if (!buyable.succeeded)
            {
                AlertLog.I.AddMessage(buyable.GetMsg());
                Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
            }
            else if (!placable.succeeded)
            {
                AlertLog.I.AddMessage(placable.GetMsg());
                Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
            }
            else
            {
                // Any price with points above zero asks for confirmation first; OK builds, and
                // cancel leaves plotting through __OnCancel.
                if (storeItem.GetPrice(currentUser).point > 0)
                {
                    SingletonBehaviour<PanelManager>.Instance.Show<ConfirmGoldPanel>("ConfirmBPPanel", p =>
                    {
                        p.message = GameString.GetString(Message.Common_msg.CONFIRM_CONSUME_BP_FOR_BUILD);
                        p.goldCost = storeItem.GetPrice(currentUser).point;
                        p.currentGold = currentUser.battlePoint;
                        p.OnOk += this.BuildAndAnimate;
                        p.OnCancel += __OnCancel;
                    });
                }
                else
                {
                    this.BuildAndAnimate();
                }
            }
        }

        protected void __OnCancel()
        {
			m_confirmedContinuousBuildByGold = false;
            // Reports no position with true as the third argument, unlike the false that
            // BuildStart passes after a real placement.
            OnComplete(Vector2.zero, false, true);
        }

        protected void __OnRotate()
        {
            m_model.Rotate();
            // The collider offset depends on rotation, so it is recomputed before the state
            // refresh.
            SetColliderPosition();
            RequestUpdateState();
            Singleton<SoundManager>.Instance.PlaySE("051_e_build_rotate");
        }

        private void BuildAndAnimate()
        {
            HideUI();
            ShowAllBuildings();

			if (facade.features[FeatureType.BUY_FREE])
			{
				m_temporaryBuilding.GetComponent<CoinEffectController>().PriceTextEffect(m_store.GetPrice(currentUser).Mul(-1));
			}

			Singleton<SoundManager>.Instance.PlaySE("047_e_build_shopping");

            // Freezes the model so input cannot move it while the drop plays; ChooseNext unfreezes
            // it for a further placement.
            m_model.Freeze();

            // canContinuously is re-read at each use here and in BuildStart, since it is a
            // property.
            this.InvokeAfterCoroutine(
                canContinuously
                    ? m_temporaryBuilding.animationPlayer.PlayDropImmediateOnStoreAnimation()
                    : m_temporaryBuilding.animationPlayer.PlayDropOnStoreAnimation(),
                OffsetComplete
            );

            if (canContinuously)
            {
                SingletonBehaviour<GridCamera>.Instance.Shake(0.3f);
            }
            else
            {
                // In normal placement the shake waits 0.6 s, and the move arrows close because
                // this temporary building will not be reused.
                this.InvokeAfterSeconds(
					0.6f,
	                () => SingletonBehaviour<GridCamera>.Instance.Shake(0.3f)
                );
				m_temporaryBuilding.GetComponent<Grid.BuildingHandlers.MoveArrowViewController>().Close();
            }

            facade.OnPlotterAttept(canContinuously);
        }

        void OffsetComplete()
        {
            // Starts the coroutine by its name string, so renaming BuildStart breaks this call
            // without a compile error.
            this.StartCoroutine("BuildStart");
        }

        protected IEnumerator BuildStart()
        {
            Singleton<SmokeEffectController>.I.Show(
                m_temporaryBuilding.transform,
                m_model.GetRotatedShape(), 
                false
            );
            Singleton<SoundManager>.Instance.PlaySE("052_e_build_down");

            // Normal placement waits buildWaitTime, then shows a second smoke with true and the
            // build-start sound; continuous placement skips this.
            if (!canContinuously)
            {
                yield return new WaitForSeconds(Singleton<SmokeEffectController>.I.buildWaitTime);
                
                Singleton<SmokeEffectController>.I.Show(
                    m_temporaryBuilding.transform,
                    m_model.GetRotatedShape(),
                    true
                );
                Singleton<SoundManager>.Instance.PlaySE("048_e_build_start");
            }
            OnComplete(m_model.pos, m_model.rotation, false);
            
            var price = m_store.GetPrice(currentUser);
            var isCanceledBuildByGold = false;
            // The gold prompt appears only in a continuous sequence when the price needs gold, the
            // user can pay, and no earlier acceptance is in force.
            if (canContinuously && currentUser.IsPayable(price) && price.gold > 0 && !m_confirmedContinuousBuildByGold)
            {
                m_estimateRemainGold = currentUser.gold;
                // The prompt appears only if another purchase would still be affordable. With 250
                // gold and a price of 100, 150 ≥ 100 shows it; with 150 gold, 50 < 100 skips it.
                if (m_estimateRemainGold - price.gold >= price.gold)
                {
                    bool selected = false;
                    GameUI.Instance.ShowConfirmPanel(
                        GameString.GetString(Message.Common_msg.CONFIRM_PURCHASE_AS_SEQUENCE), 
                        () =>
                        {
                            m_confirmedContinuousBuildByGold = true;
                            isCanceledBuildByGold = false;
                            selected = true;
                        },
                        () =>
                        {
                            isCanceledBuildByGold = true;
                            selected = true;
                        }
                    );
                    // Suspends until either button sets selected.
                    yield return UnityUtils.WaitUntil(this, () => selected);
                }
            }

            // Once the player has accepted, the branch above is skipped and the estimate keeps
            // falling. Accepting at 250 with a price of 100 leaves 150 and continues; the next
            // pass leaves 50 and stops.
            m_estimateRemainGold -= price.gold;
            var isPayable = currentUser.IsPayable(price) && !(m_estimateRemainGold < price.gold);

            // The sequence ends when continuation is not allowed, the player refused, or the
            // estimate cannot cover another purchase.
            if (!canContinuously || isCanceledBuildByGold || !isPayable)
            {
				m_confirmedContinuousBuildByGold = false;
                facade.StartNormal();

	            var selectSpan = ConstantsDef.Instance.buildingCreateAndSelectSpan;
				// In single-player and outside the tutorial, with a non-zero span, the building
				// last created is selected once after the delay and the reference is cleared.
				if(!Session.current.isMulti && !SingletonBehaviour<Tutorial.TutorialController>.Instance.processing && selectSpan != 0f)
				{
	            	facade.InvokeAfterSeconds(selectSpan, () =>
					{
	            		if (facade.m_lastCreateBuilding != null)
						{
							SingletonBehaviour<GridInput>.Instance.SelectBuilding(facade.m_lastCreateBuilding, false, false);
							facade.m_lastCreateBuilding = null;
						}
	            	});
				}
            }
            else
            {
                // Continuing reuses this plotter: the temporary building moves to the next cell
                // and the buttons and hidden buildings are restored.
                ChooseNext();
                ShowUI();
                HideAllBuildings();
                RequestUpdateState();
            }
        }

        void ChooseNext()
        {
            m_model.Unfreeze();
            m_temporaryBuilding.sprite.offset = GetOffset(HoverHeight);
            var buildings = facade.currentUser.buildings;
            // The candidates are up, left, down and right in grid terms, kept only if the
            // neighbouring cell is buildable and empty; with none left, the building stays where
            // it is.
            var directions = new[]
            {
                new Vector2(0, 1),
                new Vector2(-1, 0),
                new Vector2(0, -1),
                new Vector2(1, 0)
            };
            var buildableArea = currentUser.area.GenerateBuildableArea();
            directions = directions.Where(d => buildableArea.Contains(d + m_model.pos)).Where(d => buildings.GetAt(d + m_model.pos) == null).ToArray();
            if (directions.Length == 0)
            {
                return;
            }
            var tmpLast = m_last;
            // m_last is updated before any early return, so the next call compares against this
            // placement.
            m_last = m_model.pos;
            if (tmpLast != Vector2.zero)
            {
                // The first preference is to repeat the last step; placing at (5,5) after (4,5)
                // gives d = (1,0), so the building moves to (6,5) if that cell is free.
                var d = m_model.pos - tmpLast;
                if (directions.Contains(d))
                {
                    MoveNextDir(m_model.pos + d);
                    return;
                }
            }
            // The second preference is to move away from a matching neighbour on the opposite
            // side: a road for roads, otherwise a people supplier. The Contains check drops any d
            // that is not one of the free unit steps.
            var neighbor = directions.Select(d => buildings.GetAt(-d + m_model.pos)).Where(b=>b!=null).Where(b => m_model.isRoad ? b.isRoad : b.IsPeopleSupplier()).FirstOrDefault();
            if (neighbor != null)
            {
                var d = m_model.pos - neighbor.pos;
                if (directions.Contains(d))
                {
                    MoveNextDir(m_model.pos + d);
                    return;
                }
            }
            // The fallback is the first remaining direction in the order listed above.
            MoveNextDir(m_model.pos + directions.First());
        }

        private void MoveNextDir(Vector2 pos)
        {
            // start + dif is the camera's current position, so the camera pans by the same world
            // step as the building. Both values are read before m_model.pos changes.
            var start = GridFacade.GridToWorld(m_temporaryBuilding.model.pos);
            var dif = SingletonBehaviour<GridCamera>.Instance.transform.position - start;

            var end = GridFacade.GridToWorld(pos);
            var difpos = end - GridFacade.GridToWorld(m_model.pos);

            m_model.pos = pos;

            SingletonBehaviour<GridCamera>.Instance.MoveTo(start + dif + difpos, 0.4f, President.Tweening.Methods.linear);
        }
    }
}
