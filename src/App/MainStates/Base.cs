/*
 * Base state for the Main state machine. It holds the panels and locker controllers each state
 * uses, plus shared helpers built around them. Leave hides all panels and releases all locks.
 * WithNetwork locks input and shows the connecting indicator until a yield instruction finishes.
 * ProcessApi builds on WithNetwork and sends errors to ProcessError, which shows one alert at a
 * time or, for a ban, a web view. Other helpers handle the back button, asset prewarming, friend
 * event balloons on mobs and the return to single play.
 */
using System.Linq;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Models.WebPage;
using President.Assets;
using President.Binders;
using President.Grid;
using President.Networking;
using President.Tutorial;
using President.ViewModels;
using President.Views;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ViewModel = President.ViewModels.ViewModel;
using PanelGeneralAlert = PanelGeneralConfirm;

namespace President.App.MainStates
{
	[DestroyableState]
	public partial class Base : State<Main>, IHasPanels
	{
		/// <summary>
		/// Every lock taken through these controllers is released in Leave.
		/// </summary>
		public List<LockerController> lockerControllers = new List<LockerController>();
		public AgeVerification ageVerfication = new AgeVerification();
		protected static Logger logger = new Logger("president.app.main_states.base");
		private Panels m_panels = new Panels();

		protected Panel m_quitPanel;
		protected Panel m_basePanel;

		#region utils
		
		public Panels panels { get { return m_panels; } }

		protected MultiPlayManager multi { get { return SingletonBehaviour<MultiPlayManager>.Instance; } }
		
		/// <summary>
		/// Set by ProcessError; the alert path clears it when OK is pressed.
		/// </summary>
		public bool errorProcessing { get; protected set; }
		
		public PlayerPrefsModel prefs { get { return SingletonBehaviour<Main>.Instance.playerPrefsModel; } }
		
		protected GameUI gameUI { get { return GameUI.Instance; } }
		
		protected	GameViewModel gameViewModel { get { return gameUI.viewModel; } }
		
		public UserModel currentUser { get { return SingletonBehaviour<GridFacade>.Instance.currentUser; }}

		public UserModel loginUser { get { return SingletonBehaviour<GridFacade>.Instance.loginUser; }}

		protected GridFacade facade { get { return SingletonBehaviour<GridFacade>.Instance; } }
		
		public SettingModel settings {
			get {
				// Null unless the manager's current login model is a PlayingLoginModel.
				var m = manager.currentLoginModel as PlayingLoginModel;
				return m != null ? m.setting : null; 
			}
		}
		
		#endregion
		
		#region overrides
		
		public override void Leave()
		{
			panels.Hide();
			lockerControllers.UnlockAll();
			
			base.Leave();
		}
		
		#endregion
		
		public void ProcessError(Error error, Action<Error> customErrorHandler = null, Panel.Layer panelLayer = Panel.Layer.FRONTMOST)
		{
			// An error that arrives while another is being handled is dropped, not stacked.
			if (errorProcessing) return;
			logger.Error("error: {0}", error);
			errorProcessing = true;

			// A ban opens the ban web view instead of an alert, and any custom handler runs from
			// the web view's completion callback.
			if( error.type == ErrorType.BANNED )
			{
				Enter<MainStates.SetUpStates.WebViewState>(delegate(MainStates.SetUpStates.WebViewState s){
					s.Initialize( new Banned(), delegate(){
						if( customErrorHandler != null ) customErrorHandler(error);
					});
				});
			}
			else
			{
				var panel = panels.Show<PanelGeneralAlert>("GeneralAlertPanel", null, panelLayer);
				// Without a custom handler, OK runs HandleError, which reboots on critical errors
				// unless overridden. With a custom handler, that handler runs when the panel hides
				// instead. OK always clears errorProcessing, and also opens the store when an
				// update is requested.
				if (customErrorHandler == null) panel.OnOk += () => HandleError(error);
				panel.OnOk += () => errorProcessing = false;
				if (error.hasUpdateRequest) panel.OnOk += () => Application.OpenURL(Env.StoreUrl);
				if (customErrorHandler != null) panel.PanelHided += () => customErrorHandler(error);
				// The shown message is the error text followed directly by its code.
				panel.message = error.message + error.code;
			} 
		}
		
		protected virtual void HandleError(Error error)
		{
			if (error.hasCriticalError) {
				SingletonBehaviour<Main>.Instance.Reboot();
			}
		}

		public void ProcessAlert(Error error)
		{
			var panel =panels.Show<PanelGeneralAlert>("GeneralAlertPanel");
			panel.OnOk += () => HandleAlert();
			panel.message = error.message;
		}
		
		protected virtual void HandleAlert()
		{
		}
		
		#region coroutine
		public YieldInstruction WithNetwork(YieldInstruction action, Action callback = null)
		{
			return StartCoroutine(_WithNetwork(action, callback));
		}
		
		private IEnumerator _WithNetwork(YieldInstruction action, Action callback)
		{
			lockerControllers.Lock(PanelBase.GlobalLock);
			lockerControllers.Lock(Fade.Instance.VisibleConnectingLock);
			
			// Both locks are taken before the wait and released in reverse order after it. The
			// callback runs only once both are released.
			yield return action;
			
			lockerControllers.Unlock(Fade.Instance.VisibleConnectingLock);
			lockerControllers.Unlock(PanelBase.GlobalLock);
			
			callback.SafeInvoke();
		}
		#endregion

		protected GridLoadingContext GenerateLoadingContext()
		{
			return new GridLoadingContext() {};
		}
		
		public void ProcessApi<T>(Api<T> api, Action<T> callback)
		{
			ProcessApi<T>(api, (r, www) => callback(r));
		}
		
		public void ProcessApi<T>(Api<T> api, Action<T, WWW> callback)
		{
			Error _error = null;
			T _model = default(T);
			WWW www = null;
			
			// The request callback only stores its results. They are acted on after WithNetwork's
			// wait ends, and dropped if this state is no longer active by then.
			WithNetwork(api.Request((error, model, w) => {
				_error = error;
				_model = model;
				www = w;
			}), () => {
				if (!isActiveState) return;
				
				if (_error.hasError) {
					ProcessError(_error);
				} else {
					callback(_model, www);
				}
			});
		}
		
		public YieldInstruction WithPanelLock(PanelBase panel, YieldInstruction action, Action callback = null)
		{
			return StartCoroutine(_WithPanelLock(panel, action, callback));
		}
		
		private IEnumerator _WithPanelLock(PanelBase panel, YieldInstruction action, Action callback)
		{
			panel.Lock();
			
			yield return action;
			
			panel.Unlock();
			
			callback.SafeInvoke();
		}
		
		protected	void WaitForInstructionsComplete(Action callback)
		{
			StartCoroutine (_WaitForInstructionsComplete (callback));
		}
		private IEnumerator _WaitForInstructionsComplete(Action callback)
		{
			//1フレーム待たないと、アイテム消化とチュートリアルが揃わないので１フレ待つ
			yield return 0;
			// After that first frame, this polls once per frame until the tutorial controller
			// stops processing.
			while( SingletonBehaviour<TutorialController>.Instance.processing )
			{
				yield return 0;
			}
			callback.SafeInvoke();
		}

		// for override
		public virtual void OnBack()
		{
			// Back is handled in order: a subclass playing command first, then closing an open
			// quit dialog, then closing the top panel. Only when nothing was closed is the quit
			// dialog shown.
			if (!BackPlayingCommand()) {
				if (m_quitPanel != null) {
					panels.Hide(m_quitPanel);
				} else if( !ViewPanelsHide() ) {
					m_quitPanel = ShowApplicationQuitPanel();
				}
			}
		}

		protected virtual bool BackPlayingCommand()
		{
			return false;
		}

		protected bool ViewPanelsHide()
		{
			// A top managed panel other than the base panel is hidden, and the method returns
			// true. Otherwise the result comes from PanelManager.HideShowingPanel for the base
			// panel.
			var topPanel = panels.Peek();

			if (topPanel != null) {
				if (topPanel == m_basePanel) {
					return SingletonBehaviour<PanelManager>.Instance.HideShowingPanel (m_basePanel);
				} else {
					panels.Hide(topPanel);
					return true;
				}
			} else {
				return SingletonBehaviour<PanelManager>.Instance.HideShowingPanel (m_basePanel);
			}
		}

		protected Panel ShowApplicationQuitPanel() 
		{ 
			// Preferences are saved before the dialog opens, because confirming kills the process
			// right after QuitProcess.
			manager.playerPrefsModel.Save(); 
			PlayerPrefs.Save(); 
			
			Panel quitPanel = null;
			
			quitPanel = gameUI.ShowConfirmPanel(GameString.GetString(Message.Common_msg.APPLICATION_QUIT_MESSAGE), () => {
				manager.QuitProcess();
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			}, () => quitPanel.Hide());
			
			panels.Manage(quitPanel); 
			return quitPanel;
		}

		public virtual bool isReadyForNotify
		{
			get
			{
				return false;
			}
		}

		public static string Msg(Message.Common_msg msg, params object[] args)
		{
			return ViewModel.Msg(msg, args);
		}

		//Versionが違う場合アップデートの表示をする
		public void ShowUpdateRequiredPanel(Action onCancel)
		{
			gameUI.ShowConfirmPanel(GameString.GetString(Message.Common_msg.CAN_NOT_VISIT_FRIEND_VERSION),
			                        () => Application.OpenURL(Env.StoreUrl),
			                        () => onCancel());
		}

		protected void FriendEvent(List<FriendEventModel> models)
		{
			//招待状からシングルに切り替わっても追従してくる対策
			if(!Session.current.isMyCityAndSinglePlay)
			{
				return;
			}

			// Maps each DummyMissionModel key to the first mob carrying it. Keys still in this map
			// after the event loop match no current event, and their mobs are removed.
			var hash = new Dictionary<string, Mob>();
			var user = Session.current.user;

			//バルーンを持った広告を全て持っておく
			foreach (var mob in Singleton<MobController>.I.mobs) {
				if (mob.mission != null) {
					var missionMessage = mob.mission.missionMessage;
					
					if (missionMessage == null) {
						continue;
					}
					
					var model = missionMessage.mission as DummyMissionModel;
					
					if (model != null) {
						DummyMissionModel dMissionModel = model;
						if (!hash.ContainsKey(dMissionModel.key)) 
						{
							hash.Add(dMissionModel.key, mob);
						}
					}
				}
			}
			
			// 不足しているのを追加。不要なのを消す。

			foreach (var evmodel in models) {
				// YOU VS ME タッチ中はチャレンジ広告を出さない
				if( evmodel.mission.balloonType == FeelingType.CHALLENGE && Session.current.multi != null && Session.current.multi.type != TournamentStatusType.NONE )
				{
					hash.Remove(evmodel.key);
					continue;
				}
				
				var exists = hash.ContainsKey(evmodel.key);
				
				if (!exists) {
					// A building qualifies when it is not a road and no mission-carrying mob
					// stands on it. One is chosen from the user's own qualifying buildings, and if
					// that choice is null no mob is added for this event.
					Func<Mob[], BuildingModel, bool> checker = (mobs, bm) => {
						return bm.isRoad == false && IEnumerableExtensions.FindIndex(mobs, m => m.building.Equals(bm)) < 0;
					};

					var buildingMobs = Singleton<MobController>.Instance.mobs.Where(x => x.building != null && x.mission != null).ToArray();
					var buildigModel = UnityUtils.Choose(Session.current.buildings.Own(user).Where(x => checker(buildingMobs, x)));

					var missionModel = new DummyMissionModel(evmodel.mission, evmodel.key, evmodel.compatibleVersion);
					missionModel.parent = new Missions();
					
					if (buildigModel != null) {
						Singleton<MobController>.I.AddMob(
							new List<MobDef>() { evmodel.mission.mob },
							buildigModel,
							missionModel
							);
					}
				}

				// Removing the key marks it as still wanted, whether its mob already existed or
				// was just added.
				hash.Remove(evmodel.key);
			}
			
			foreach(var mob in hash.Values) {
				Singleton<MobController>.I.RemoveMob(mob);
			}
		}

		public void GoToSingle()
		{
			//マルチだったらはずす
			if( Session.current.isMulti ) 
			{
				SingletonBehaviour<MultiPlayManager>.Instance.Release();
				
				Singleton<AttackerController>.Instance.CleanUp( );
			}
			//フレンチ都市だったら、セッションを切る
			else if( Session.current.isExistFriend )
			{
				Session.current.DisconnectFriendSocialMode();
			}
			
			// The attack retry count is reset on every return to single play, multi or not.
			Singleton<AttackerController>.I.attackRetryCount = 0;
			
			manager.SinglePlayStart();
		}

		protected void PrewarmPanel(string path)
		{
			var go = Resources.Load("Panels/" + path, typeof(GameObject)) as GameObject;
			
			// Starts a download for every sprite location found anywhere in the panel prefab's
			// hierarchy. WaitForDownload can then wait until the pre-downloader stops loading.
			foreach (var location in CollectAssets(go)) {
				AssetPreDownloader.Download(location, false);
			}
		}
		
		protected IEnumerable<AssetLocation> CollectAssets(GameObject go)
		{
			// Walks the hierarchy depth first and yields an object's own sprite location before
			// its children's. A missing object logs an error and yields nothing.
			if (go == null) {
				logger.Error("assets not found");
				yield break;
			}
			
			var h = go.GetComponent<SpriteHelper>();
			
			if (h != null && h.sprite != null) {
				yield return h.sprite.location;
			}

			foreach (Transform t in go.transform) {
				foreach (var location in CollectAssets(t.gameObject)) {
					yield return location;
				}
			}
		}
		
		protected YieldInstruction WaitForDownload()
		{
			return UnityUtils.WaitWhile(this, () => AssetPreDownloader.isLoading);
		}

		protected YieldInstruction ShowAlert(string msg)
		{
			return StartCoroutine(_ShowAlert(msg)); 
		}

		private IEnumerator _ShowAlert(string msg)
		{
			var finished = false;
			var panel = gameUI.ShowAlertDialog(msg, () => { 
				finished = true;
			});
			panels.Manage(panel);

			// The returned coroutine completes only after the alert's callback sets finished,
			// checking once per frame.
			while (!finished) {
				yield return 0;
			}
		}
		
		protected void DisableTVEffect()
		{
			var gridAmeras = SingletonBehaviour<GridCamera>.Instance;
			gridAmeras.ScreenEffect.RenderingPlane.renderer.material.shader = Shader.Find( "Custom/ScreenEffect/CapturedRendering" );
			gridAmeras.ScreenEffect.MonitorFramePlane.SetActive(false);
			gridAmeras.ScreenEffect.SetValid(false);
			SingletonBehaviour<Fade>.Instance.camera.targetTexture = null;
		}
	}
}
