using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Tweening;

namespace President.Grid
{
	/// <summary>
	/// Root of the city grid in the "game" scene. It maps grid cells to world positions, keeps one
	/// Building view per building of the session, checks placement and removal, and switches the
	/// grid between its modes (the GridManipulator states on this object).
	/// </summary>
	public class GridFacade : SingletonBehaviour<GridFacade>, IHasBuildings
	{
		private static readonly Logger logger = new Logger("ingame.grid.facade");

		/// <summary>Half the width of a cell on the grid plane; a cell is twice as wide as high.</summary>
		public const float CellHalfWidth = 25f;
		/// <summary>Half the height of a cell on the grid plane.</summary>
		public const float CellHalfHeight = 12.5f;
		/// <summary>Depth added per step away from the front corner, so farther cells draw behind.</summary>
		public const float CellDepth = 5f;

		[SerializeField] private Building m_buildingPrefab;
		[SerializeField] private FieldRange m_buildingRegionPrefab;
		[SerializeField] private GameObject m_tileMapRenderDataRoot;
		[SerializeField] private AnimationCurve m_holdScaleAnimation = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1.1f));
		[SerializeField] private BuildingParameters m_buildingParameters = new BuildingParameters();
		[SerializeField] private GameObject m_goldUseEffectPrefab;
		[SerializeField] private SurpriseGoldMine m_goldMinePrefab;

		private readonly Dictionary<IBuildingModel, Building> m_views = new Dictionary<IBuildingModel, Building>();
		private readonly Dictionary<long, global::Grid> m_grids = new Dictionary<long, global::Grid>();
		private readonly Queue<Action> m_backgroundJobs = new Queue<Action>();
		private readonly Features m_features = new Features();

		private Session m_session;
		private GridEffects m_effects;
		private VirtualBuildings m_virtualBuildings;
		private bool m_initialized;
		private bool m_valid = true;
		private bool m_expectingPlottedBuilding;
		private bool m_storageMode;

		/// <summary>
		/// The view made for the building the player placed last; BuildingPlotter selects it a moment
		/// after placement and clears it.
		/// </summary>
		public Building m_lastCreateBuilding;

		#region coordinates

		/// <summary>
		/// Grid cell to the grid's local space: x runs to the upper right and y to the upper left of
		/// the screen, and cells farther back get a larger depth.
		/// </summary>
		public static Vector3 GridToLocal(Vector3 grid)
		{
			return new Vector3(
				(grid.x - grid.y) * CellHalfWidth,
				(grid.x + grid.y) * CellHalfHeight,
				(grid.x + grid.y) * CellDepth + grid.z);
		}

		public static Vector3 GridToWorld(Vector3 grid)
		{
			var local = GridToLocal(grid);
			var facade = Instance;
			return facade != null ? facade.transform.TransformPoint(local) : local;
		}

		/// <summary>
		/// World position to a (fractional) grid cell; the depth of the position is ignored.
		/// </summary>
		public static Vector2 WorldToGrid(Vector3 world)
		{
			var facade = Instance;
			var local = facade != null ? facade.transform.InverseTransformPoint(world) : world;
			var u = local.x / CellHalfWidth;
			var v = local.y / CellHalfHeight;
			return new Vector2((u + v) * 0.5f, (v - u) * 0.5f);
		}

		#endregion

		#region data

		public Session session { get { return m_session; } }

		/// <summary>The owner of the city on the grid.</summary>
		public UserModel currentUser { get { return m_session != null ? m_session.user : null; } }

		/// <summary>The player who is logged in; differs from currentUser when visiting.</summary>
		public UserModel loginUser { get { return m_session != null ? m_session.self : null; } }

		public Features features { get { return m_features; } }

		public StorageBuildings storageBuildings { get { return currentUser.storageBuildings; } }

		public BuildingParameters buildingParameters { get { return m_buildingParameters; } }

		public AnimationCurve holdScaleAnimation { get { return m_holdScaleAnimation; } }

		public FieldRange buildingRegionPrefab { get { return m_buildingRegionPrefab; } }

		public GameObject TileMapRenderDataRoot { get { return m_tileMapRenderDataRoot; } }

		/// <summary>The camera over the grid.</summary>
		public GridCamera Camera { get { return SingletonBehaviour<GridCamera>.Instance; } }

		/// <summary>The prefab of building views: set in the scene, else Resources "Grid/Building".</summary>
		private Building buildingPrefab
		{
			get
			{
				if (m_buildingPrefab == null)
				{
					m_buildingPrefab = Resources.Load("Grid/Building", typeof(Building)) as Building;
				}
				return m_buildingPrefab;
			}
		}

		public GridEffects effects
		{
			get { return m_effects ?? (m_effects = new GridEffects(transform)); }
		}

		public VirtualBuildings virtualBuildings
		{
			get { return m_virtualBuildings ?? (m_virtualBuildings = new VirtualBuildings(this)); }
		}

		/// <summary>Views of the session's buildings.</summary>
		public IEnumerable<Building> buildings
		{
			get { return m_views.Values.Where(x => x != null && x.buildingModel != null).ToList(); }
		}

		/// <summary>Every view on the grid: the session's buildings and the virtual ones.</summary>
		public IEnumerable<Building> allBuildings
		{
			get { return buildings.Concat(virtualBuildings.active).ToList(); }
		}

		public IEnumerable<BuildingModel> buildingModels
		{
			get { return buildings.Select(x => x.buildingModel).ToList(); }
		}

		/// <summary>True while the layout editor's storage mode (StartStorageMode) is on.</summary>
		public bool isStorageMode { get { return m_storageMode && this.GetCurrentState() is BuildingSelector; } }

		/// <summary>True while the player picks or moves a building (StartSelectMove / StartMove).</summary>
		public bool isMoving
		{
			get
			{
				var state = this.GetCurrentState();
				return state is BuildingMovingSelector || (state is BuildingMover && !(state is BuildingStorageMover));
			}
		}

		public bool IsNormalMode()
		{
			var state = this.GetCurrentState();
			return state != null && state.GetType() == typeof(GridViewer);
		}

		/// <summary>
		/// Sounds of the grid's effects stay silent while the city is being set up, until the
		/// in-game state permits them.
		/// </summary>
		public bool isSEPermitted { get; private set; }

		#endregion

		#region lifecycle

		private void Awake()
		{
			instance = this;
		}

		/// <summary>The game scene has loaded: the grid is shown and receives input.</summary>
		public void Activate()
		{
			gameObject.SetActive(true);
			m_valid = true;
		}

		/// <summary>
		/// Builds the grid for a session: the background of its area, one view per building, and
		/// normal mode.
		/// </summary>
		public IEnumerator Initialize(Session session, MainLoadingContext loading)
		{
			Cleanup();

			m_session = session;
			isSEPermitted = false;

			var user = session.user;
			var background = SingletonBehaviour<BGManager>.Instance;
			if (background != null && user != null && user.area != null)
			{
				yield return StartCoroutine(background.Present(session.areaSetting, user.area.def, loading ?? new MainLoadingContext()));
			}

			var timer = new DispatchingTimer(1.0f / 60.0f, 1);
			foreach (var model in session.buildings.ToList())
			{
				if (!timer.IsValid)
				{
					yield return 0;
					timer = new DispatchingTimer(1.0f / 60.0f, 1);
				}
				if (!m_views.ContainsKey(model))
				{
					AddBuilding(CreateBuilding(model, BuildingConfig.GetNormal(model)));
				}
			}

			session.buildings.OnEvent += DispatchBuildingsEvent;
			if (user != null)
			{
				user.OnEvent += HandleUserEvent;
			}

			m_initialized = true;
			StartNormal();
		}

		/// <summary>Removes every view and leaves the grid without a session.</summary>
		public void Cleanup()
		{
			m_initialized = false;

			if (m_session != null)
			{
				if (m_session.buildings != null)
				{
					m_session.buildings.OnEvent -= DispatchBuildingsEvent;
				}
				if (m_session.user != null)
				{
					m_session.user.OnEvent -= HandleUserEvent;
				}
				if (m_session.surpriseObject != null)
				{
					Destroy(m_session.surpriseObject.gameObject);
				}
			}

			this.State().Leave();

			foreach (var view in m_views.Values.ToList())
			{
				ReleaseView(view);
			}
			m_views.Clear();
			virtualBuildings.ReleaseAll();
			effects.Clear();
			m_grids.Clear();
			m_backgroundJobs.Clear();

			m_lastCreateBuilding = null;
			m_expectingPlottedBuilding = false;
			m_storageMode = false;
			m_session = null;
		}

		/// <summary>Hides the grid while another scene (the gacha) covers it.</summary>
		public void Invalidate()
		{
			m_valid = false;
			foreach (var view in m_views.Values)
			{
				if (view) view.gameObject.SetActive(false);
			}
		}

		public void Validate()
		{
			m_valid = true;
			foreach (var view in m_views.Values)
			{
				if (view) view.gameObject.SetActive(true);
			}
		}

		public void PermitSE()
		{
			isSEPermitted = true;
		}

		/// <summary>
		/// Work that can wait: jobs run one after another, a frame's worth of time at a time.
		/// </summary>
		public void ScheduleBackground(Action job)
		{
			m_backgroundJobs.Enqueue(job);
		}

		private void Update()
		{
			DelayedCall.Process();

			// The session's clock: the calculators take the events now due, and each user recalculates
			// what changed since the last frame (population, then the ALL event its listeners wait for).
			if (m_initialized && m_session != null)
			{
				m_session.calculator.Update();
				foreach (var user in m_session.allUsers.Where(u => u.buildings != null).ToList())
				{
					user.OnTick(TimeProvider.time, true);
				}
			}

			var timer = new DispatchingTimer(4 * 0.001f, 1);
			while (m_backgroundJobs.Count > 0 && timer.IsValid)
			{
				var job = m_backgroundJobs.Dequeue();
				try
				{
					job();
				}
				catch (Exception ex)
				{
					ExceptionDebugger.DetectUnsupportedException(ex);
					logger.Error("{0}", ex);
				}
			}
		}

		private void LateUpdate()
		{
			if (!m_initialized || !m_valid || m_session == null) return;
			SyncViews();
			PlaceSurprise();
		}

		/// <summary>
		/// The session's surprise stands in the city as its gold mine until it is opened (a match
		/// has none).
		/// </summary>
		private void PlaceSurprise()
		{
			var surprise = m_session.surprise;
			if (surprise == null || surprise.isOpened || m_session.isMulti || m_session.surpriseObject != null || m_goldMinePrefab == null) return;
			var mine = (SurpriseGoldMine)Instantiate(m_goldMinePrefab);
			mine.transform.parent = transform;
			m_session.surpriseObject = mine;
		}

		/// <summary>
		/// Keeps one view per building of the session: views of removed buildings are released and
		/// buildings without a view get one.
		/// </summary>
		private void SyncViews()
		{
			if (buildingPrefab == null) return;

			var models = new HashSet<IBuildingModel>(m_session.buildings.Cast<IBuildingModel>());

			foreach (var pair in m_views.Where(x => !models.Contains(x.Key) || x.Value == null).ToList())
			{
				m_views.Remove(pair.Key);
				if (pair.Value != null) ReleaseView(pair.Value);
			}

			foreach (var model in models)
			{
				if (m_views.ContainsKey(model)) continue;
				var view = CreateBuilding(model, BuildingConfig.GetNormal(model));
				AddBuilding(view);
				OnNewBuildingView(view);
			}
		}

		private void OnNewBuildingView(Building view)
		{
			// The plotter placed a building: the first new view of the player's own building is it.
			if (m_expectingPlottedBuilding && loginUser != null && loginUser.IsOwnerOf(view.model))
			{
				m_lastCreateBuilding = view;
				m_expectingPlottedBuilding = false;
			}
		}

		private void DispatchBuildingsEvent(Buildings.Event evt)
		{
			foreach (var handler in GetComponentsInChildren<BuildingsEventHandler>())
			{
				handler.HandleEvent(evt);
			}
		}

		private void HandleUserEvent(UserModel.Event evt)
		{
			// A multiplayer extension is executed by the action alone; the effect follows its event.
			if (evt.type == UserModel.EventType.EXTEND && m_session != null && m_session.isMulti)
			{
				var cells = evt.param as IEnumerable<Vector2>;
				if (cells != null)
				{
					StartCoroutine(PlayExtendEffect(cells.ToList(), false));
				}
			}
		}

		/// <summary>
		/// Mob events count for the missions of the city owner.
		/// </summary>
		public void HandleMobOnEvent(MobController.MobEvent evt)
		{
			if (m_session == null || evt == null) return;
			var missions = m_session.missions;
			if (missions == null || !m_session.isMyCity) return;

			missions.CheckCondition<TapMobCondition>(evt, 1);
			missions.CheckCondition<MobTypeTapCondition>(evt, 1);
			missions.CheckCondition<RecoverStallMobCondition>(evt, 1);
			missions.CheckCondition<MobBallonCondition>(evt, 1);
		}

		/// <summary>
		/// The first appearance of a new player's city: every building drops in, front rows first,
		/// then the camera settles and onComplete runs.
		/// </summary>
		public IEnumerator StartInitializeEffect(Action onComplete)
		{
			var layers = SingletonBehaviour<LayerManager>.Instance;
			layers.InitialEffectMode();
			GridInput.Instance.Lock();

			var camera = SingletonBehaviour<GridCamera>.Instance;
			camera.MoveTo(InitializeEffect.GetCameraPosition(currentUser));
			camera.ZoomTo(camera.pinchMax);

			var views = buildings.OrderBy(x => x.pos.x + x.pos.y).ToList();
			foreach (var view in views)
			{
				view.gameObject.SetActive(false);
			}

			yield return new WaitForSeconds(0.5f);

			Coroutine last = null;
			foreach (var view in views)
			{
				view.gameObject.SetActive(true);
				var player = view.animationPlayer;
				if (player != null) last = player.PlayDropImmediateAnimation();
				yield return new WaitForSeconds(0.03f);
			}
			if (last != null) yield return last;

			camera.ZoomTo(230f, 1.0f, Methods.easeInOutQuad);
			yield return new WaitForSeconds(1.0f);

			GridInput.Instance.Unlock();
			layers.NormalMode();
			onComplete.SafeInvoke();
		}

		/// <summary>
		/// Mono amount of the background colour (0 = colour, 1 = gray), used while a PvP match
		/// recolours the city.
		/// </summary>
		public void OnUpdateBGMono(float value)
		{
			var color = GetComponent<GlobalEnvironmentColor>();
			if (color != null)
			{
				color.bgColorMono = value;
			}
		}

		#endregion

		#region buildings

		/// <summary>
		/// The view of a building. A building of the session that has no view yet gets one now.
		/// </summary>
		public Building Retrieve(IBuildingModel model)
		{
			if (model == null) return null;

			Building view;
			if (m_views.TryGetValue(model, out view) && view != null)
			{
				return view;
			}

			var buildingModel = model as BuildingModel;
			if (m_session != null && buildingModel != null && m_session.buildings.Contains(buildingModel))
			{
				view = CreateBuilding(model, BuildingConfig.GetNormal(model));
				AddBuilding(view);
				return view;
			}
			return null;
		}

		/// <summary>
		/// A new view for a model, taken from the prefab cache. It is not registered: AddBuilding
		/// makes it the model's view, other callers keep it for an effect and release it themselves.
		/// </summary>
		public Building CreateBuilding(IBuildingModel model, BuildingConfig config)
		{
			var prefab = buildingPrefab;
			if (prefab == null)
			{
				logger.Error("the building prefab is missing");
				return null;
			}
			var view = (Building)Singleton<PrefabCache>.Instance.Acquire(prefab);
			view.gameObject.SetActive(true);
			view.Initialize(this, model, config);
			return view;
		}

		/// <summary>Registers a view as the view of its model, replacing an earlier one.</summary>
		public void AddBuilding(Building view)
		{
			if (view == null || view.model == null) return;

			Building old;
			if (m_views.TryGetValue(view.model, out old) && old != null && old != view)
			{
				ReleaseView(old);
			}
			m_views[view.model] = view;
			if (!m_valid) view.gameObject.SetActive(false);
		}

		private void ReleaseView(Building view)
		{
			if (!view) return;
			if (m_lastCreateBuilding == view) m_lastCreateBuilding = null;

			var input = GridInput.Instance;
			if (input != null) input.Forget(view);

			if (!Singleton<PrefabCache>.Instance.Release(view))
			{
				Destroy(view.gameObject);
			}
		}

		/// <summary>Sparkle on a building that gold was spent on.</summary>
		public void PlayGoldUseEffect(Building building)
		{
			if (building == null) return;

			if (m_goldUseEffectPrefab != null)
			{
				var fx = (GameObject)Instantiate(m_goldUseEffectPrefab);
				fx.transform.parent = building.balloonRoot;
				fx.transform.localPosition = new Vector3(0f, 0f, -100f);
				Destroy(fx, 3.0f);
			}
			building.SetHighlight(0.5f);
		}

		#endregion

		#region rules

		/// <summary>
		/// Whether a building may stand at its position; the buildings in exceptions (the building
		/// itself while it moves) are not counted as obstacles.
		/// </summary>
		public CheckPlacableResult IsPlacable(IBuildingModel building, List<IBuildingModel> exceptions)
		{
			var models = new List<IBuildingModel> { building };
			models.AddRange(exceptions.Where(x => x != null && x != building));
			// Buying limits are the purchase's check (IsBuyable), not the placement's.
			return IsPlacable(building.GetArea(), models, false, false, true);
		}

		/// <summary>
		/// Whether the buildings in models may be placed on area. models are the buildings being
		/// placed or moved: their rules apply and they are no obstacle to themselves.
		/// </summary>
		public CheckPlacableResult IsPlacable(RectArea area, IEnumerable<IBuildingModel> models, bool ignoreCollision, bool ignoreBuildableRange, bool ignoreBuyable)
		{
			var user = currentUser;
			var targets = models.Where(x => x != null).ToList();
			var cells = area.ToList();

			// The land that has been released to the player.
			if (!ignoreBuildableRange)
			{
				var buildable = user.area.GenerateBuildableArea();
				if (cells.Any(c => !buildable.Contains(c)))
				{
					return CheckPlacableResult.FailedByBuildableRange;
				}
			}

			// Land other players protect.
			var own = m_session.isMulti ? m_session.GetInviolableArea(user) : null;
			foreach (var inviolable in m_session.inviolableAreas)
			{
				if (inviolable == own) continue;
				if (inviolable.rect.IsCollided(area)) return CheckPlacableResult.FailedByInviolableArea;
			}

			// Other buildings.
			if (!ignoreCollision)
			{
				foreach (var cell in cells)
				{
					var other = m_session.buildings.GetAt(cell);
					if (other != null && !targets.Contains(other))
					{
						return CheckPlacableResult.FailedByCollision;
					}
				}
			}

			// The ground each building may stand on: the field types of the area, and rivers,
			// which only bridges may (and must) cross.
			var fieldTypes = user.area.def != null ? AreaFieldTypeDef.GetArea(user.area.def) : null;
			var ground = user.area.def != null ? SingletonBehaviour<BGManager>.Instance.RetrieveGroundInfo(user.area.def, m_session.areaSetting) : null;
			foreach (var target in targets)
			{
				if (fieldTypes != null)
				{
					var result = fieldTypes.PlacableBuilding(area, target);
					if (!result) return result;
				}
				if (ground != null)
				{
					var onRiver = cells.Select(c => ground.GetAt((int)c.x, (int)c.y) == GroundType.RIVER).ToList();
					if (target.isBridge)
					{
						if (onRiver.Any(x => !x)) return CheckPlacableResult.FailedByGround;
					}
					else if (onRiver.Any(x => x))
					{
						return CheckPlacableResult.FailedByRiver;
					}
				}
			}

			// Buildings newly bought must still be within the number the player may own.
			if (!ignoreBuyable)
			{
				foreach (var target in targets.OfType<TemporaryBuildingModel>())
				{
					var def = target.def;
					if (user.HasBuyableLimit(def, m_session) && user.GetBuyableNum(def, m_session) <= 0)
					{
						return CheckPlacableResult.FailedByBuyableLimit;
					}
				}
			}

			return CheckPlacableResultByLimits(area, targets);
		}

		/// <summary>Restrictions the tutorial sets through locked LIMIT_PLOT_* features.</summary>
		private CheckPlacableResult CheckPlacableResultByLimits(RectArea area, List<IBuildingModel> targets)
		{
			var around = area.GetExpandedArea(1).Where(c => !area.Contains(c)).ToList();
			var neighbours = around.Select(c => m_session.buildings.GetAt(c)).Where(b => b != null && !targets.Contains(b)).ToList();

			if (features[FeatureType.LIMIT_PLOT_AROUND_ROAD].isLocked && !targets.All(x => x.def.isKindOfRoad))
			{
				if (!neighbours.Any(b => b.isRoad)) return CheckPlacableResult.FailedByRoads;
			}
			if (features[FeatureType.LIMIT_PLOT_AROUND_HOUSE].isLocked)
			{
				if (!neighbours.Any(b => b.IsPeopleSupplier())) return CheckPlacableResult.FailedByHouse;
			}
			if (features[FeatureType.LIMIT_PLOT_AROUND_RESOURCES].isLocked)
			{
				if (!neighbours.Any(b => b.IsElectricitySupplier() || b.IsWaterSupplier())) return CheckPlacableResult.FailedByResources;
			}
			if (features[FeatureType.LIMIT_PLOT_CUSTOM].isLocked && features.limiter != null)
			{
				var limiter = features.limiter;
				foreach (var target in targets)
				{
					var matches = limiter.buildings.Select(m => m.Match(target.def));
					var ok = limiter.isOrCondition ? matches.Any(x => x) : matches.All(x => x);
					if (!ok)
					{
						return new CheckPlacableResult(false, false, false, false, default(Message.Common_msg), limiter.message);
					}
				}
			}
			return CheckPlacableResult.Succeeded;
		}

		/// <summary>
		/// Whether a building may be taken off the grid (sold or stored). A road may not go while a
		/// building of the player is connected to roads only through it.
		/// </summary>
		public CheckPlacableResult IsRemovable(Building building)
		{
			var model = building != null ? building.buildingModel : null;
			if (model == null) return CheckPlacableResult.Succeeded;

			if (model.isWaterway && model.parent != null)
			{
				return model.parent.IsRemovable(model);
			}

			if (model.isRoad || model.isBridge)
			{
				if (m_session.isMulti && !currentUser.IsOwnerOf(model))
				{
					return CheckPlacableResult.FailedByRoadsFromOther;
				}

				// Buildings that touch this road and no other road lose their connection.
				var around = model.GetArea().GetExpandedArea(1).Where(c => !model.GetArea().Contains(c));
				foreach (var cell in around)
				{
					var neighbour = m_session.buildings.GetAt(cell);
					if (neighbour == null || neighbour == model || neighbour.isRoad || neighbour.isBridge) continue;
					if (!neighbour.isConnectedToRoad) continue;
					if (neighbour.neighboringRoads.All(r => r == model))
					{
						return CheckPlacableResult.FailedByRoadsConnectivity;
					}
				}
			}

			return CheckPlacableResult.Succeeded;
		}

		/// <summary>
		/// Change of the owner's population that the building being placed or moved would make;
		/// zero outside those modes.
		/// </summary>
		public int GetPopulationDiffByManipulate()
		{
			var manipulator = this.GetCurrentState() as BuildingManipulator;
			if (manipulator == null || !manipulator.isActiveState) return 0;
			return manipulator.GetPopulationDiff();
		}

		public bool IsRoad(int x, int y)
		{
			if (m_session == null) return false;
			var model = m_session.buildings.GetAt(x, y);
			return model != null && (model.isRoad || model.isBridge);
		}

		/// <summary>
		/// The shared cell object of a position of the area's field; null outside of it.
		/// </summary>
		public global::Grid GetGrid(int x, int y)
		{
			var user = currentUser;
			if (user == null || user.area == null) return null;
			var field = user.area.def != null ? user.area.def.maxSize : user.area.range;
			if (!field.Contains(new Vector2(x, y))) return null;

			var key = ((long)x << 32) ^ (uint)y;
			global::Grid grid;
			if (!m_grids.TryGetValue(key, out grid))
			{
				grid = new global::Grid(x, y);
				m_grids[key] = grid;
			}
			return grid;
		}

		public Vector3 GetFieldCoordinate(global::Grid grid)
		{
			return GridToWorld(new Vector3(grid.X, grid.Y, 0f));
		}

		#endregion

		#region modes

		/// <summary>The default mode: browse and select buildings.</summary>
		public void StartNormal()
		{
			m_storageMode = false;
			this.State().Enter<GridViewer>(s => s.Initialize());
		}

		/// <summary>Shop purchase: the bought building drops in and then follows the player's finger.</summary>
		public void PrepareStartPlot(IBuildingStoreItem store, Action<Vector2, bool, bool> onComplete)
		{
			this.State().Enter<BuildingBuyEffect>(s => s.Initialize(store, onComplete));
		}

		/// <summary>Placement of a bought building, taking over the ghost of the buy effect.</summary>
		public void StartPlot(IBuildingStoreItem store, Action<Vector2, bool, bool> onComplete, TemporaryBuildingModel model, Building temporaryBuilding, FieldRange temporaryGround, bool grabbing, Vector3 grabOffset)
		{
			this.State().Enter<BuildingPlotter>(s =>
			{
				s.OnComplete += onComplete;
				s.Initialize(store, model, temporaryBuilding, temporaryGround, grabbing, grabOffset);
			});
		}

		/// <summary>
		/// The plotter confirmed a placement. Unless it goes on placing copies, the view of the new
		/// building becomes m_lastCreateBuilding once it appears.
		/// </summary>
		public void OnPlotterAttept(bool continuously)
		{
			m_lastCreateBuilding = null;
			m_expectingPlottedBuilding = !continuously;
		}

		public void StartMove(Building building, bool isDrag)
		{
			this.State().Enter<BuildingMover>(s => s.Initialize(building, isDrag));
		}

		/// <summary>Moving one building, entered from normal mode (hold or the move button).</summary>
		public void StartSimpleMove(Building building, bool isDrag = true)
		{
			if (building == null || !building.isMoveable) return;
			StartMove(building, isDrag);
		}

		/// <summary>The player picks the building to move.</summary>
		public void StartSelectMove()
		{
			this.State().Enter<BuildingMovingSelector>(s => s.Initialize());
		}

		/// <summary>Layout editor: places a building taken from the editor's pool.</summary>
		public void StartMoveFromTemporaryStorage(BuildingParameterDef param, Action callback, bool isDrag, Vector2 screen)
		{
			StartMoveFromStorage(param, callback, isDrag, screen);
		}

		/// <summary>
		/// Places a building from storage: with isDrag it follows the finger at screen, otherwise it
		/// starts at the middle of the view.
		/// </summary>
		public void StartMoveFromStorage(BuildingParameterDef param, Action callback, bool isDrag, Vector2 screen)
		{
			this.State().Enter<BuildingStorageMover>(s =>
			{
				if (isDrag)
				{
					s.Initialize(param, screen, callback);
				}
				else
				{
					s.Initialize(param, callback);
				}
			});
		}

		/// <summary>Layout editor: tapping a building puts it back into the editor's pool.</summary>
		public void StartStorageMode()
		{
			this.State().Enter<BuildingSelector>(s => s.OnSelect += StoreSelectedBuilding);
			m_storageMode = true;
		}

		private void StoreSelectedBuilding(Building building)
		{
			if (building == null || building.buildingModel == null) return;
			if (!currentUser.IsOwnerOf(building.model) || !building.buildingModel.def.isStorable) return;

			// GridInput made it the last selected building; GameUI's storage button stores that one,
			// into the pool in layout mode.
			GameUI.Instance.BuildingStorage(null);
		}

		public void StartBuyoutView()
		{
			this.State().Enter<BuyoutViewer>(s => s.Initialize());
		}

		/// <summary>
		/// The building's skill, waiting to be used: the grid shows it and the HUD its window, whose use invokes the
		/// skill (the skill's action plays the staff's effect and starts the cool time again) and whose cancel gives
		/// it back.
		/// </summary>
		public void StartActiveSkill(BuildingModel building)
		{
			var viewer = this.State().Enter<ActiveSkillViewer>(s => s.SetUp(building));
			GameUI.Instance.ActiveSkillView(building, () =>
			{
				viewer.Used();
				GameUI.Instance.View();
				StartNormal();
				building.def.activeSkill.Invoke(currentUser, building);
			}, () =>
			{
				GameUI.Instance.View();
				StartNormal();
			});
		}

		public void StartEventPanelEffect()
		{
			this.State().Enter<EventPanelEffectViewer>();
		}

		public void StartStaffEffect()
		{
			this.State().Enter<EventPanelEffectViewer>();
		}

		public void StartPvPStartEffect()
		{
			this.State().Enter<EventPanelEffectViewer>();
		}

		/// <summary>The final city after a match: buildings can be looked at.</summary>
		public void StartResult()
		{
			this.State().Enter<GridViewer>(s => s.Initialize());
		}

		/// <summary>A frame on the grid, for the tutorial to point at.</summary>
		public FieldRange CreateFieldRange(Vector2 pos, Vector2 shape)
		{
			var prefab = m_buildingRegionPrefab;
			if (prefab == null)
			{
				prefab = Resources.Load("Grid/FieldRange", typeof(FieldRange)) as FieldRange;
			}
			var range = (FieldRange)Instantiate(prefab);
			range.Initialize(this, null, transform);
			range.SetPosition(pos);
			range.Show(shape, false);
			return range;
		}

		/// <summary>A frame the player drags over the grid; isPlacable colours it.</summary>
		public GridRangeSelector CreateFieldRange(Vector2 pos, Vector2 shape, Func<RectArea, bool> isPlacable)
		{
			var range = CreateFieldRange(pos, shape);
			return this.State().Enter<GridRangeSelector>(s => s.Initalize(range, isPlacable));
		}

		/// <summary>Saves the new positions of moved buildings, paying the moving price.</summary>
		public void Modify(List<CTuple<BuildingModel, TemporaryBuildingModel>> updates, PriceModel price)
		{
			var entries = updates.Select(x => new BuildingUpdateAction.Entry(x.first, x.second.pos, x.second.rotation)).ToList();
			currentUser.Execute(new BuildingUpdateAction(entries, price));
		}

		/// <summary>
		/// Places a building from storage; in the layout editor it comes from the editor's pool.
		/// </summary>
		public void ModifyStorage(BuildingParameterDef param, Vector2 pos, bool rotation)
		{
			var user = currentUser;
			if (m_session.isLayouting && user.temporaryBuildings != null)
			{
				var model = user.temporaryBuildings.Take(param.Reference, (int)pos.x, (int)pos.y, rotation, user);
				if (model == null) return;
				user.buildings.AddWeak(model);
				user.buildings.Manage(model);
				AddBuilding(CreateBuilding(model, BuildingConfig.GetNormal(model)));
				return;
			}
			user.Execute(new StorageBuildingRemoveAction(param.Reference, (int)pos.x, (int)pos.y, rotation));
		}

		/// <summary>
		/// Extends the player's land to range, then shows the new cells lighting up.
		/// </summary>
		public void Extend(RectArea range)
		{
			var past = currentUser.area.range;
			var added = range.Where(c => !past.Contains(c)).ToList();
			currentUser.Execute(new ExtendLandAction(past, range));
			StartCoroutine(PlayExtendEffect(added, true));
		}

		private IEnumerator PlayExtendEffect(List<Vector2> cells, bool enterMode)
		{
			if (enterMode)
			{
				this.State().Enter<ExtendEffect>();
			}

			if (cells.Any())
			{
				var center = new Vector2(cells.Average(c => c.x), cells.Average(c => c.y));
				SingletonBehaviour<GridCamera>.Instance.MoveToGrid(center, 0.5f, Methods.easeOutQuad);
			}

			var grounds = new List<GroundEffect>();
			foreach (var cell in cells)
			{
				var ground = effects.Acquire<GroundEffect>(GridEffects.Type.GROUND_EFFECT_FOR_EXTEND);
				ground.Set(cell, GridEffect.Rotation.NONE);
				ground.color = new Color(1f, 1f, 1f, 0f);
				grounds.Add(ground);
			}

			yield return this.Tween01(0.3f, x =>
			{
				foreach (var g in grounds) g.color = new Color(1f, 1f, 1f, 0.7f * x);
			}, Methods.easeInOutQuad).instruction;

			yield return new WaitForSeconds(0.5f);

			yield return this.Tween01(1.0f, x =>
			{
				foreach (var g in grounds) g.color = new Color(1f, 1f, 1f, 0.7f * (1f - x));
			}, Methods.easeInOutQuad).instruction;

			foreach (var g in grounds) effects.RequestDiscard(g);
			effects.CommitDiscard();

			if (enterMode && this.GetCurrentState() is ExtendEffect)
			{
				StartNormal();
			}
		}

		#endregion

		IEnumerable<Building> IHasBuildings.buildings { get { return buildings; } }

		/// <summary>
		/// Views of buildings that are not part of the session: previews of moves that are being
		/// sent, and copies shown by effects.
		/// </summary>
		public class VirtualBuildings
		{
			private readonly GridFacade m_facade;
			private readonly List<Building> m_active = new List<Building>();

			public VirtualBuildings(GridFacade facade)
			{
				m_facade = facade;
			}

			public IEnumerable<Building> active { get { return m_active.Where(x => x != null); } }

			public Building Acquire(TemporaryBuildingModel model, Vector2 pos, bool rotation, BuildingConfig config)
			{
				if (model.rotation != rotation) model.Rotate();
				model.pos = pos;
				var view = m_facade.CreateBuilding(model, config);
				m_active.Add(view);
				return view;
			}

			public Building Acquire(BuildingDef def, Vector2 pos, bool rotation)
			{
				return Acquire(new TemporaryBuildingModel(def.defaultParam), pos, rotation, BuildingConfig.Effect);
			}

			public void Release(Building view)
			{
				if (!m_active.Remove(view)) return;
				m_facade.ReleaseView(view);
			}

			public void ReleaseAll()
			{
				foreach (var view in m_active.ToList())
				{
					m_facade.ReleaseView(view);
				}
				m_active.Clear();
			}
		}
	}
}
