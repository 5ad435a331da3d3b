/*
 * Declares the tutorial's instruction steps; each class carries a Describe label and a SubClass
 * instruction type that binds one serialized tutorial step to its class. Spotlight steps supply a
 * shape, size, offset and a UI-space position for the highlight, found from the store scroller, a
 * mob, or the goldmine surprise. Plain steps act once in Execute: they queue store selections on
 * GameUI, change the store category, request a goldmine, start a building trouble or change the
 * time scale. Waitable steps return a Wait coroutine that yields 0 each frame until a condition
 * holds, such as session state, building events, touches, button clicks or state changes. Several
 * steps share the scroller found through the "TutorialItem" TransformMarker, and the building-tap
 * waits lock the SELECT_BUILDING feature until the target is tapped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using President.Tutorial.Defs;
using President.App;
using President.App.MainStates;
using System;
using President.Grid;
using President.Models;
using President.Views;
using President.Networking;
using P = President;

namespace President.Tutorial.Defs
{
	/// <summary>
	/// Spotlights the land entry in the store list with a 200x320 quad.
	/// </summary>
	[DescribeAttribute("スポットライト/拡張")]
	[SubClassAttribute(TutorialInstructionType.SPOTLIGHT_ON_LAND)]
	public class SpotlightLandStoreItem:SpotlightInstruction
	{
		public override SpotlightShapeType GetDefaultShape()
		{
			return SpotlightShapeType.QUAD;
		}
		public override Vector2 GetDefaultSize()
		{
			return new Vector2(200,320);
		}
		/// <summary>
		/// Returns invalidPosition when the marker, the enclosing PanelBuild or a land entry is
		/// missing, or when showChecker is false.
		/// </summary>
		public override Vector2 GetPosition ()
		{	
			if(TransformMarker.Retrieve("TutorialItem") != null){
				Transform scrollerTrans = TransformMarker.Retrieve("TutorialItem").myTransform;
				IEnumerable<GameObject> objects = scrollerTrans.GetComponent<Scroller>().GetObjects();

				if(scrollerTrans.GetComponentInParent<PanelBuild>() == null){
					return invalidPosition;
				}
				PanelBuild panelbuild = scrollerTrans.GetComponentInParent<PanelBuild>();
				// tutorialLocker runs every time the position is queried and a PanelBuild is
				// found, even when showChecker then fails.
				panelbuild.GetComponent<PanelBuild>().tutorialLocker();

				if(scrollerTrans.GetComponentInParent<PanelBuild>().showChecker()){	
					foreach (var obj in objects) {
						// The first entry whose scroll context is a StoreLandDef wins; later land
						// entries are never considered.
						if (obj.GetDynamicScrollContext() is StoreLandDef) {
							Vector3 tmp = obj.transform.position;
							// Shifts the entry's position by (10, -20), e.g. (100, 50, 0) becomes
							// (110, 30, 0); the return type is Vector2, so z is dropped.
							return new Vector3(tmp.x + 10.0f, tmp.y - 20.0f, tmp.z);
						}
					}
				}
			}
			return invalidPosition;
		}
	}
	
	
	[Describe("スポットライト/モブ"), SubClass(TutorialInstructionType.SPOTLIGHT_ON_MOB)]
	public class SpotlightOnMobInstruction : SpotlightInstruction
	{
		[SerializableField("mobId")]
		private Def<MobDef>.Ref m_mob;
		public MobDef mobdef { get { return m_mob.Value; } }
		President.Grid.Mob mob;

		public override Vector2 GetDefaultOffset()
		{
			return new Vector2(0, 20);
		}

		public override Vector2 GetDefaultSize() {
			return new Vector2(200, 200);
		}
		/// <summary>
		/// Resolves the mob once, as the first live mob whose def matches; if none does, mob stays
		/// null and GetPosition returns Vector2.zero for the whole step.
		/// </summary>
		public override void Execute(TutorialController controller)
		{
			mob = Singleton<MobController>.I.mobs.FirstOrDefault (x => x.def == mobdef);
			GridCamera.Instance.ZoomTo (150, 0.5f);
			base.Execute(controller);
		}

		/// <summary>
		/// Converts the mob's world position to screen space with the grid camera, then to UI world
		/// space, on each call, so the spotlight follows a moving mob.
		/// </summary>
		public override Vector2 GetPosition() 
		{
			if(mob != null){
				Vector2 screenPos = GridCamera.Instance.WorldToScreen(mob.transform.position); 
				return President.Views.UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screenPos);
			}
			return Vector2.zero;
		}
	}


	/// <summary>
	/// Only queues the building on GameUI; no store panel is opened or changed here.
	/// </summary>
	[Describe("UI/Store/Shopを開いたときに指定したBuildingを開く"), SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_BUILDING_ITEM)]
	public class ScheduleSelectStoreBuildingItemInstruction : TutorialInstruction
	{
		[SerializableField("building")]
		private Def<BuildingDef>.Ref m_building;
		public override void Execute(TutorialController controller) 
		{
			var panel = GameUI.Instance;
			panel.ScheduleShowBuilding(m_building.Value);
		}
	}


	/// <summary>
	/// The gacha id is passed through as configured, without any check here.
	/// </summary>
	[Describe("UI/Store/Shopを開いたときに指定したガチャを開く"), SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_GACHA_ITEM)]
	public class ScheduleSelectStoreGachaItemInstruction : TutorialInstruction
	{
		[SerializableField("gachaId")]
		private int m_gachaId;
		public override void Execute(TutorialController controller) 
		{
			var panel = GameUI.Instance;
			panel.ScheduleShowGacha(m_gachaId);
		}
	}


	[Describe("UI/Store/ストアアイテムのInfoスポットライト制御"), SubClass(TutorialInstructionType.STORE_SET_HIGHLIGHT_BUILDING_INFO)]
	public class HighLightStoreInfoInstruction : TutorialInstruction
	{
		[SerializableField("building")]
		private Def<BuildingDef>.Ref m_building;
		[SerializableField("enabled")]
		private bool m_enabled;
		
		public override void Execute(TutorialController controller) 
		{
			if(TransformMarker.Retrieve("TutorialItem") != null){
				Transform scrollerTrans = TransformMarker.Retrieve("TutorialItem").myTransform;
				IEnumerable<GameObject> objects = scrollerTrans.GetComponent<Scroller>().GetObjects();

				if(scrollerTrans.GetComponentInParent<PanelBuild>() == null){  //もうアクティブじゃなかったら何もしない
					return;
				}

				if(scrollerTrans.GetComponentInParent<PanelBuild>().showChecker()){	
					foreach (var obj in objects) {
						var data = obj.GetDynamicScrollContext() as StoreBuildingDef;
						
						if (data != null && data.building == m_building.Value) {
							break;
						}
					}	
				}
			}
		}
	}


	/// <summary>
	/// Does nothing when the marker is absent or the scroller is no longer under a PanelBuild.
	/// </summary>
	[Describe("UI/Store/ストアのカテゴリを変更する"), SubClass(TutorialInstructionType.CHANGE_STORE_CATEGORY)]
	public class ChangeStoreCategoryInstruction : TutorialInstruction
	{
		[SerializableField("category")]
		private Def<StoreCategoryGroupDef>.Ref m_category;
		public override void Execute(TutorialController controller) 
		{
			if(TransformMarker.Retrieve("TutorialItem") != null){
				Transform scrollerTrans = TransformMarker.Retrieve("TutorialItem").myTransform;

				PanelBuild panelbuild = scrollerTrans.GetComponentInParent<PanelBuild>();
				if(panelbuild == null){
					return;
				}
				panelbuild.ShowBuilding(m_category.Value);

			}
		}
	}


	[Describe("UI/Store/Shopを開いたときに指定したLandを開く"), SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_LAND_ITEM)]
	public class ScheduleSelectStoreLandItemInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			var model = facade.currentUser;
			// Always takes the first land item for the current user; First throws if GetAll
			// returns nothing.
			GameUI.Instance.ScheduleShowItem(StoreLandDef.GetAll(model).First());
		}
	}
	
	
	[Describe("UI/Store/Shopを開いたときに指定したカテゴリを開く"), SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_CATEGORY)]
	public class ScheduleSelectStoreCategoryInstruction : TutorialInstruction
	{
		[SerializableField("category")]
		private Def<StoreCategoryGroupDef>.Ref m_category;
		
		public override void Execute(TutorialController controller)
		{
			var panel = GameUI.Instance;
			panel.ScheduleStoreCategory(m_category.Value);
		}
	}
	
	
	[Describe("サプライズ/金脈を発生させる"), SubClass(TutorialInstructionType.CREATE_GOLDMINE)]
	public class GoldmineInstruction:TutorialInstruction
	{
		/// <summary>
		/// Static, so all goldmine steps share one callback; it hands the returned model to the
		/// current session and does not read e.
		/// </summary>
		private static Action<Error, SurpriseModel> storeSurprise = (e, model) =>
		{
			Session.current.SetSurprize(model);
		};
		
		public override void Execute(TutorialController controller)
		{
			// Execute returns without waiting for the response; WAIT_FOR_CREATE_GOLDMINE is the
			// step that polls for the surprise object.
			var api = new Models.Apis.CreateSurprise(1);
			api.Request(storeSurprise);
		}
	}
	
	
	/// <summary>
	/// Polls once per frame until the session holds a surprise object; ends at once if one already
	/// exists.
	/// </summary>
	[Describe("サプライズ/金脈が発生するまで待機"), SubClass(TutorialInstructionType.WAIT_FOR_CREATE_GOLDMINE)]
	public class WaitForCreateGoldmineInstruction : WaitableInstruction
	{
		public override IEnumerator Wait()
		{
			while(Session.current.surpriseObject == null)
			{
				yield return 0;
			}
		}	
	}
			
			
	/// <summary>
	/// The reverse of the previous wait: polls until the surprise object is cleared.
	/// </summary>
	[Describe("サプライズ/金脈がなくなるまで待機"), SubClass(TutorialInstructionType.WAIT_FOR_DELETE_GOLDMINE)]
	public class WaitForDeleteGoldmineInstruction : WaitableInstruction
	{
		public override IEnumerator Wait()
		{
			while(Session.current.surpriseObject != null)
			{
				yield return 0;
			}
		}	
	}
	
	
	[Describe("サプライズ/金脈のNPCモブ発生フラグをTRUEにする"), SubClass(TutorialInstructionType.START_CREATE_NPC_MOB)]
	public class StartCreateNpcMobInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			
		}
	}
	
	
	[Describe("サプライズ/金脈のNPCモブ発生フラグをFALSEにする"), SubClass(TutorialInstructionType.STOP_CREATE_NPC_MOB)]
	public class StopCreateNpcMobInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			
		}
	}
	
	
	/// <summary>
	/// Needs an existing goldmine: both Execute and GetPosition read it through GetMinePos.
	/// </summary>
	[Describe("スポットライト/金脈"), SubClass(TutorialInstructionType.SPOTLIGHT_GOLDMINE)]
	public class SpotLightSurpriseInstruction:SpotlightInstruction
	{
		[SerializableField("dontMoveCamera"), Optional]
		private bool m_dontMoveCamera;
		
		public override Vector2 GetDefaultOffset()
		{
			return new Vector2(0, 20);
		}
		
		public override Vector2 GetDefaultSize()
		{
			return new Vector2(200, 200);
		}
		
		/// <summary>
		/// Reads the mine position before zooming to 240 and starting the base spotlight.
		/// </summary>
		public override void Execute(TutorialController controller)
		{
			var pos = GetMinePos();
			GridCamera.Instance.ZoomTo(240, 0.5f);
			
			base.Execute(controller);
			// Pans over 0.8 seconds with ease-out unless dontMoveCamera is set; dontMoveCamera is
			// optional, so an unset field means the camera moves.
			if(!m_dontMoveCamera)
			{
				GridCamera.Instance.MoveToGrid(pos, 0.8f, Tweening.Methods.easeOutQuad);
			}
		}
		
		/// <summary>
		/// Goes grid to world, world to screen, then screen to UI world, so the result is in the UI
		/// camera's space.
		/// </summary>
		public override Vector2 GetPosition()
		{
			var mine = GetMinePos();
			var screenPos = GridCamera.Instance.WorldToScreen(GridFacade.GridToWorld(mine));
			
			return President.Views.UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screenPos);
		}
		
		/// <summary>
		/// The cast throws InvalidCastException if the surprise object is another type, and the
		/// next line throws if it is null.
		/// </summary>
		private Vector3 GetMinePos()
		{
			var go = (SurpriseGoldMine)Session.current.surpriseObject;
			var pos = go.GetPosition(Session.current.surprise.position);
			// Offsets by 1.5 grid cells on x and y, e.g. (10, 4, 0) becomes (11.5, 5.5, 0).
			pos += new Vector3(1.5f, 1.5f, 0);
			return pos;
		}
		
	}
	
	/// <summary>
	/// Ends the tutorial via the TutorialController singleton when a goldmine already exists;
	/// otherwise the step does nothing.
	/// </summary>
	[Describe("サプライズ/金脈が発生していたらインストラクションを終了させる"), SubClass(TutorialInstructionType.CHECK_GOLDMINE_AND_FINISH_INSTRUCTION)]
	public class CheckGoldMineInstrucion:TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			
			//If Goldmine spawn, finish tutorial
			if(Session.current.surpriseObject !=null) 
			{
				TutorialController.Instance.ClearTutorial();
			}
		}
	}
	
	
	/// <summary>
	/// Handles two provider kinds; any other provider type is left unchanged.
	/// </summary>
	[Describe("タイムスケール変更(PseudoMulti用)"), SubClass(TutorialInstructionType.TIME_SCALE)]
	public class TimeScaleInstruction:TutorialInstruction
	{
		[SerializableField("scale", "スケール")]
		protected float m_scale;
		
		public override void Execute(TutorialController controller)
		{
			// A TimeProvider takes the scale as given.
			if(TimeProvider.defaultProvider is TimeProvider)
			{
				var tp = TimeProvider.defaultProvider as TimeProvider;
				tp.timeScale = m_scale;
			}
			else if(TimeProvider.defaultProvider is UnityTimeProvider) {
				var tp = TimeProvider.defaultProvider as UnityTimeProvider;
				// A UnityTimeProvider can only pause or resume: 0.8 resumes, while 0.5, 0.3 or 0
				// pause.
				if (0.5f < m_scale)
				{
					tp.Resume();
				}
				else
				{
					tp.Pause();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Same provider handling as TimeScaleInstruction, plus an API time freeze.
	/// </summary>
	[Describe("タイムスケール変更(Single用)"), SubClass(TutorialInstructionType.TIME_SCALE_SINGLE)]
	public class TimeScaleSingleInstruction:TutorialInstruction
	{
		[SerializableField("scale", "スケール")]
		protected float m_scale;
		
		public override void Execute(TutorialController controller)
		{
			if(TimeProvider.defaultProvider is TimeProvider)
			{
				var tp = TimeProvider.defaultProvider as TimeProvider;
				tp.timeScale = m_scale;
			}
			else if(TimeProvider.defaultProvider is UnityTimeProvider) {
				var tp = TimeProvider.defaultProvider as UnityTimeProvider;
				if (0.5f < m_scale)
				{
					tp.Resume();
				}
				else
				{
					tp.Pause();
				}
			}

			// Exact float comparison: only a scale of exactly 1 clears freezeTime; 0, 0.5 or 2 all
			// set it.
			ApiRequester.Instance.freezeTime = m_scale==1 ? false : true;
		}
	}
	
	

	/// <summary>
	/// Starts a trouble on the first grid building the matcher accepts, using the happening def's
	/// id.
	/// </summary>
	[Describe("建物/パプニングを発生(サーバー発生になったので使うとだめかも)"), SubClass(TutorialInstructionType.HAPPENING_ACTIVE), System.Obsolete]
	public class TroubleInstructions : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;

		[SerializableField("happening")]
		Def<HappeningParamDef>.Ref	m_def;

		public override void Execute(TutorialController controller)
		{
			// First throws if no building matches.
			var building = GridFacade.Instance.buildings.First(x=>m_matcher.Match(x.buildingModel));
			var user = Session.current.user;
			user.StartTrouble(building.buildingModel, new HappeningReservedModel(m_def.id));
			user.buildings.UpdateResources();
		}
	}


	/// <summary>
	/// Finishes as soon as any one of the listed waits finishes.
	/// </summary>
	[Describe("待機/複数の中のいずれか"), SubClass(TutorialInstructionType.WAIT_ANY_INSTRUCTIONS)]
	public class WaitAnyInstruction : WaitableInstruction
	{
		[SerializableField("instructions")]
		List<TutorialInstruction> m_instructions = null;
		
		public override IEnumerator Wait ()
		{
			// Only the children's Wait coroutines are created; their Execute methods are not
			// called here, so a child that fills fields in Execute sees them unset.
			var es = m_instructions.Cast<TutorialInstruction>().Select(x => x.Wait()).ToArray();

			// Steps every child once per frame in list order; the first child that reports
			// completion ends the whole wait, and the children after it are not stepped in that
			// pass.
			while (true) {
				foreach(var e in es) {
					if (!e.MoveNext()) {
						yield break;
					}
				}
				yield return 0;
			}
		}
	}


	/// <summary>
	/// Subscribes to the first building the matcher picks and counts its events of the configured
	/// type.
	/// </summary>
	[Describe("待機/建物イベントが起こるのを待つ"), SubClass(TutorialInstructionType.WAIT_FOR_BUILDING_EVENT)]
	public class WaitForBuildingEvent : WaitableInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher = null;
		[SerializableField("event")]
		private BuildingModel.EventType m_event;
		[SerializableField("count"), Optional]
		private int m_count = 1;

		public override IEnumerator Wait()
		{
			bool finished = false;
			int current = 0;

			// Events of other types are ignored; with count 3, the third matching event sets
			// finished. A count of 0 or less finishes on the first matching event.
			Action<BuildingModel.Event> handler = (BuildingModel.Event evt) => {
				if (evt.type == m_event)
				{
					++current;
					if (m_count <= current)
					{
						finished = true;
					}
				}
			};

			// The building is resolved once, when Wait starts, not when an event arrives.
			var building = m_matcher.First(facade.currentUser.buildings);
			building.OnEvent += handler;

			while(!finished)
			{
				yield return 0;
			}
			// The handler is removed after the loop exits.
			building.OnEvent -= handler;
		}
	}



	/// <summary>
	/// Listens on the whole buildings collection rather than one building.
	/// </summary>
	[Describe("待機/建物リストイベントが起こるのを待つ"), SubClass(TutorialInstructionType.WAIT_FOR_BUILDINGS_EVENT)]
	public class WaitForBuildingsEvent : WaitableInstruction
	{
		[SerializableField("matcher"), Optional]
		private BuildingMatcher m_matcher = null;
		[SerializableField("event")]
		private Buildings.EventType m_event;
		[SerializableField("count"), Optional]
		private int m_count = 1;

		public override IEnumerator Wait()
		{
			bool finished = false;
			int current = 0;

			Action<Buildings.Event> handler = (Buildings.Event evt) => {
				if (evt.type == m_event)
				{
					// With no matcher, an event of the right type from any building counts; with
					// one, only events whose model matches.
					if (m_matcher == null || m_matcher.Match(evt.model))
					{
						++current;
						if (m_count <= current)
						{
							finished = true;
						}
					}
				}
			};

			facade.currentUser.buildings.OnEvent += handler;
			
			while(!finished)
			{
				yield return 0;
			}
			facade.currentUser.buildings.OnEvent -= handler;
		}
	}


	/// <summary>
	/// Polls the current state each frame and ends once it is a BuildingBuyEffect whose store
	/// item's building the matcher accepts.
	/// </summary>
	[Describe("待機/ショップから購入されるのを待つ"), SubClass(TutorialInstructionType.WAIT_FOR_BUY_BUILDING)]
	public class WaitForBuyBuildingInstruction : WaitableInstruction
	{

		[SerializableField("matcher")]
		private BuildingMatcher m_matcher = null;

		public override System.Collections.IEnumerator Wait()
		{
			while(true)
			{
				var state = facade.GetCurrentState();
				var effect = state as BuildingBuyEffect;
				if (effect != null && m_matcher.Match(effect.storeItem.building)) {
					break;
				}
				// その他のステートは無視

				yield return 0;
			}
		}
	}


	/// <summary>
	/// Ends at once when the friend panel has no BindingContext.
	/// </summary>
	[Describe("待機/フレンドリストのロードが終わるまで"), SubClass(TutorialInstructionType.WAIT_FOR_LOAD_FRIEND_LIST)]
	public class WaitForLoadFriendListInstrcution : WaitableInstruction
	{
		public override System.Collections.IEnumerator Wait()
		{
			var panel = PanelManager.Instance.GetPanel("FriendPanel2");
			var binder = panel.GetComponent<Binders.BindingContext>();
			// fvm is null if the view model is not a FriendViewModel, and reading isLoading would
			// then throw.
			if (binder != null)
			{
				var vm = binder.viewModel;
				var fvm = vm as ViewModels.FriendViewModel;
				// Yields once per frame while loading, so the wait ends only after loading
				// has finished.
				while(fvm.isLoading) {
					yield return 0;
				}
			}
		}	
	}


	/// <summary>
	/// Waits for the fade's plane to report completion.
	/// </summary>
	[Describe("待機/マルチの画面に移動するまで"), SubClass(TutorialInstructionType.WAIT_FOR_MULTI)]
	public class WaitForMultiInstruction : WaitableInstruction
	{
		public override System.Collections.IEnumerator Wait()
		{
			while (!Fade.Instance.IsPlaneComplete)
			{
				yield return 0;
			}
		}	
	}
	
	/// <summary>
	/// Two phases: wait until the session is multiplayer, then until the area's end time has
	/// passed.
	/// </summary>
	[Describe("待機/マルチが終了するまで"), SubClass(TutorialInstructionType.WAIT_FOR_MULTI_FINISH)]
	public class WaitForMultiFinishInstruction : WaitableInstruction
	{
		public override System.Collections.IEnumerator Wait()
		{
			while (!Session.current.isMulti)
			{
				yield return 0;
			}
			
			while (true)
			{
				// Remaining time is rounded up to whole seconds, e.g. 0.2 s gives 1 and keeps
				// waiting, while -0.4 s gives 0 and ends the wait.
				var leastTime = Session.current.areaSetting.endAt - P.TimeProvider.time;
				int leastSec = Mathf.CeilToInt((float)leastTime.TotalSeconds);
				if (leastSec > 0) {
					yield return 0;
				}
				else {
					break;
				}
			}
		}	
	}


	/// <summary>
	/// Measures with Unity's Time.time, so Time.timeScale affects it; a value of zero or less ends
	/// on the first check without yielding.
	/// </summary>
	[Describe("待機/指定した秒数待つ"), SubClass(TutorialInstructionType.WAIT_FOR_SECONDS)]
	public class WaitForSecondsInstrcution : WaitableInstruction
	{
		[SerializableField("seconds", "秒数")]
		private float seconds;
		public override System.Collections.IEnumerator Wait()
		{
			var started = Time.time;
			while (Time.time - started < seconds)
			{
				yield return 0;
			}
		}	
	}


	/// <summary>
	/// Yields whatever Main.WaitForState returns as its single value; how that value is awaited
	/// depends on whoever drives this coroutine.
	/// </summary>
	[Describe("待機/GachaStateに遷移するのを待つ"), SubClass(TutorialInstructionType.WAIT_FOR_STATE_GACHA)]
	public class WaitForStateGachaInstruction : WaitableInstruction
	{
		public override System.Collections.IEnumerator Wait ()
		{
			yield return Main.Instance.WaitForState<GachaState> ();
		}
	}


	[Describe("待機/InGameStateに遷移するのを待つ"), SubClass(TutorialInstructionType.WAIT_FOR_STATE_IN_GAME)]
	public class WaitForStateInGameInstruction : WaitableInstruction
	{
		public override System.Collections.IEnumerator Wait ()
		{
			yield return Main.Instance.WaitForState<InGameState> ();
		}
	}


	/// <summary>
	/// Needs a full tap that starts after the step begins: three phases of release, press and
	/// release.
	/// </summary>
	[Describe("待機/タップ"), SubClass(TutorialInstructionType.WAIT_FOR_TOUCH)]
	public class WaitForTouchInstruction : WaitableInstruction
	{
		public override IEnumerator Wait()
		{
			// A touch already held when the step starts must be released first, so it does not
			// count as the tap.
			while(InputManager.touches.Length != 0) {
				yield return 0;
			}
			while(InputManager.touches.Length == 0) {
				yield return 0;
			}
			while(InputManager.touches.Length != 0) {
				yield return 0;
			}
		}
	}


	[Describe("待機/建物をタップ"), SubClass(TutorialInstructionType.WAIT_FOR_TOUCH_BUILDING)]
	public class WaitForTouchBuilding : WaitableInstruction
	{
		[SerializableField("buildingId")]
		private int buildingId;
		public override IEnumerator Wait()
		{
			// Locks building selection and stores the target id in features.param for the duration
			// of the wait.
			facade.features[FeatureType.SELECT_BUILDING].Lock();
			facade.features.param = buildingId;
			
			//マスクされていたら通りすぎない
			while(!input.selectedBuilding)
			{
				yield return 0;
			}
			
			// Other buildings may be selected meanwhile; the loop continues until the selected
			// building's id matches.
			while(true) {
				if(input.selectedBuilding != null
				   && input.selectedBuilding.buildingModel != null
				   && input.selectedBuilding.buildingModel.buildingId == buildingId) {
					break;
				}
				yield return 0;
			}
			// Unlocks and resets param to 0, undoing the setup only once the target is tapped.
			facade.features[FeatureType.SELECT_BUILDING].Unlock();
			facade.features.param = 0;

		}
	}

	/// <summary>
	/// Wait depends on Execute having run first to find the target building.
	/// </summary>
	[Describe("待機/特定のスキルを持つ建物をタップ"), SubClass(TutorialInstructionType.WAIT_FOR_TOUCH_SKILL_BUILDING)]
	public class WaitForTouchFactoryBuilding : WaitableInstruction
	{
		[SerializableField("skilltype")]
		private PassiveSkillType m_type;
		Building m_building;

		/// <summary>
		/// Picks the first grid building with any skill of the configured type; null if none.
		/// </summary>
		public override void Execute (TutorialController controller)
		{
			m_building = GridFacade.Instance.buildings.FirstOrDefault(x => x.buildingModel.HasAnySkill(m_type));
		}

		public override IEnumerator Wait()
		{
			// Without a target the wait ends at once, and building selection is left unlocked.
			if (m_building == null)
			{
				yield break;
			}

			facade.features[FeatureType.SELECT_BUILDING].Lock();
			facade.features.param = m_building.buildingModel.buildingId;
			
			//マスクされていたら通りすぎない
			while(!input.selectedBuilding)
			{
				yield return 0;
			}
			
			while(true) {
				if(input.selectedBuilding != null
				   && input.selectedBuilding.buildingModel != null
				   && input.selectedBuilding.buildingModel.buildingId == m_building.buildingModel.buildingId) {
					break;
				}
				yield return 0;
			}
			facade.features[FeatureType.SELECT_BUILDING].Unlock();
			facade.features.param = 0;
			
		}
	}

	/// <summary>
	/// Completes after a single yield; the scan over store entries does not change when it ends.
	/// </summary>
	[Describe("待機/ストアのインフォボタンのタップ"), SubClass(TutorialInstructionType.WAIT_FOR_TOUCH_INFOBTN)]
	public class WaitForTouchBtnInstruction : WaitableInstruction
	{
		[SerializableField("storeID"), Optional]
		private int m_storeID = 1;
		
		public override IEnumerator Wait()
		{
			if(TransformMarker.Retrieve("TutorialItem") != null){
				Transform scrollerTrans = TransformMarker.Retrieve("TutorialItem").myTransform;
				IEnumerable<GameObject> tabObjects = scrollerTrans.GetComponent<Scroller>().GetObjects();

				//選ばれたと仮定して進める
				foreach (var obj in tabObjects) {
					IBuildingStoreItem m_data = obj.GetDynamicScrollContext() as IBuildingStoreItem;
				
					if (m_data != null && m_data.building.id == m_storeID) {
					}
				}
			}
			
			yield return 0;
		}	
	}


	/// <summary>
	/// Polls each frame until the back-building view reports active.
	/// </summary>
	[Describe("待機/ViewModeがOnになるまで"), SubClass(TutorialInstructionType.WAIT_FOR_VIEW_MODE_ON)]
	public class WaitForViewModeOnInstruction : WaitableInstruction
	{
		public override IEnumerator Wait()
		{
			while (true)
			{
				if (BackBuildingViewManager.Instance.isActive)
				{
					break;
				}
				
				yield return 0;
			}
		}
	}

	/// <summary>
	/// The panel name only controls whether locked colliders are re-enabled after the click.
	/// </summary>
	[Describe("待機/ボタンをタップ"), SubClass(TutorialInstructionType.WAIT_FOR_TOUCH_UI_BUTTON)]
	public class WaitForClickButtonInstruction : WaitableInstruction
	{
		[SerializableField("panel", "指定パネルのUI全アンロック"), Optional]
		string m_panelName;

		[SerializableField("buttonName")]
		private string m_button = string.Empty;	

		public override IEnumerator Wait()
		{
			Panel panel = null;
			// "GameUI" is resolved to the GameUI singleton; any other name is looked up through
			// PanelManager.
			if (m_panelName != string.Empty) {
				if (m_panelName == "GameUI") {
					panel = GameUI.Instance;
				}else {
					panel = President.Views.PanelManager.Instance.GetPanel (m_panelName);
				}

			}

			// Keeps waiting while no button has been clicked or the last one has another name; if
			// the named button was already the last click, the wait ends at once.
			while (ButtonBase.LastClickButton == null || (ButtonBase.LastClickButton != null && ButtonBase.LastClickButton.name != m_button)) {
				yield return 0;
			}

			// Re-enables every collider in the lock list, not just those of the named panel.
			if (panel!=null) {
				foreach(var ui in PanelUIColliderManager.GetLockUIList())
					{
					if(ui != null)
					ui.enabled = true;
					}

			}
			// Reset runs whether or not a panel was found.
			PanelUIColliderManager.Reset();

			yield return 0;
		}	
	}
}
