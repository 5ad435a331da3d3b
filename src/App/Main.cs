/*
 * Main is the scene's persistent controller for the app lifecycle. Awake and Start build shared
 * objects (fade, letterbox, prefab cache root), load player prefs, enter BootState, hook error,
 * log and back-button events, and load the "game" scene additively. Login states pass a LoginModel
 * to AcquireLoginModel. A matching *Setup coroutine then turns that model into a Session,
 * initialises the grid, event queue and GameUI, and caches the login user's own models for later
 * visits to other cities. Error callbacks funnel into ProcessError, which shows the error, freezes
 * the current state and offers a reboot. Reboot reloads the "main" scene.
 */
#define LOG_ENABLED
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using President.Networking;
using President.Models;
using President.Models.Defs;
using President.Models.Future;
using President.Grid;
using President.Batchings;
using President.SpritePacker;
using President.App.MainStates;
using President.Tutorial;
using President.Assets;

namespace President.App
{
	/// <summary>
	/// Acts as a singleton through SingletonBehaviour, runs a state machine of MainStates types
	/// through State() and GetCurrentState(), and chooses the frame rate through
	/// IFramerateRequester.
	/// </summary>
	public class Main : SingletonBehaviour<Main>, IFramerateRequester
	{
		public bool scheduleRegisterPlatformAccount;

		// 再起動済み？
		public static bool rebooting = false;

		// ログインモデル
		public LoginModel currentLoginModel { get; private set; }

		/// <summary>
		/// Set at the end of Setup and by UpdateLoginUserModel. ShowUserSetup and
		/// ShowPseudoRivalCitySetup use it, with loginAreaModel and loginLockUIs, to put the
		/// player's own area and UI locks back into the visited city's model.
		/// </summary>
		public UserModel loginUserModel;
		public AreaModel loginAreaModel;
		public List<GameUIElement.Behaviour> loginLockUIs;

		public PlayerPrefsModel playerPrefsModel;
		public SettingModel settingModel;

		// アカウントのロジック
		private AccountUtil m_accountUtil = new AccountUtil();
		public AccountUtil accountUtil { get { return m_accountUtil; } }

		public Session pseudoSession;
		/// <summary>
		/// Instructions queued by SinglePlayStart. Setup hands them to the model once and then
		/// clears the field. ChangeAreaStart also clears it.
		/// </summary>
		private SerializableAsset<Instructions>.Ref m_nextInstructions = null;
		public bool isNewUser = false;

		// イベントキューを取得する。
		private EventQueue m_queue = new EventQueue();
		public EventQueue eventQueue { get { return m_queue; } }

		/// <summary>
		/// Replaced by GenerateStartingContext. Setup advances it through the PT* progress markers
		/// as loading proceeds.
		/// </summary>
		MainLoadingContext m_loadingContext = new MainLoadingContext();

		/// <summary>
		/// Holds the additive load of the "game" scene started in _Start. Until _Start runs it is
		/// null, so IsFinishLoadGameScene reads false.
		/// </summary>
		AsyncOperation loadGameScene;

		// ゲーム開始のためにローディング中?
		public bool IsFinishLoadGameScene
		{
			get 
			{
				return loadGameScene != null && loadGameScene.isDone;
			}
		}

		// <summary>
		/// プッシュ通知の受け取り準備ができているかどうか。
		/// </summary>
		public bool isReadyForNotify
		{
			get
			{
				// Uses the safe "as" cast. If there is no current state, or it is not a
				// MainStates.Base, the property returns false instead of throwing.
				MainStates.Base state = GetState();

				// ステートに取得できなければスキップ
				if (state == null) return false;

				return state.isReadyForNotify;
			}
		}

		/// <summary>
		/// 現在のステートを取りだす。
		/// </summary>
		public MainStates.Base GetState()
		{
			return this.GetCurrentState() as MainStates.Base;
		}

		/// <summary>
		/// 起動用情報をプレゼントする。
		/// </summary>
		public MainLoadingContext GenerateStartingContext()
		{
			// Each call discards the previous context, so progress reported by a Setup that is
			// already running goes to the old object.
			m_loadingContext = new MainLoadingContext();
			return m_loadingContext;
		}

		/// <summary>
		/// Awake
		/// </summary>
		protected void Awake()
		{
			// Awake runs again after every Reboot, because the "main" scene is reloaded. This is
			// where the reboot flag is cleared.
			rebooting = false;

			NativePlugins.Init();

			// The flag is static, so TrackAdjustSessionStartEvent fires only once per process, not
			// once per scene reload.
			if (!s_isFirstBootTracked)
			{
				Native.TrackAdjustSessionStartEvent();
				s_isFirstBootTracked = true;
			}

			// An existing Fade singleton is reused when one exists. Otherwise the prefab is
			// instantiated and parented under this object with an identity local transform. In
			// both cases the screen starts fully faded out.
			fade = SingletonBehaviour<Fade>.Instance;
			if (fade == null)
			{
				fade = ((GameObject)Instantiate(Resources.Load("Common/Fade"))).GetComponent<Fade>();
				fade.name = "Fade";
				fade.transform.parent = transform;
				fade.transform.localPosition = Vector3.zero;
				fade.transform.localRotation = Quaternion.identity;
				fade.transform.localScale = Vector3.one;
			}
			fade.OutImmediate();

			// letterBox is a private, non-serialized field, so it is unset here and the LetterBox
			// prefab is instantiated under this object.
			if (letterBox == null)
			{
				letterBox = ((GameObject)Instantiate(Resources.Load("Common/LetterBoxCamera"))).GetComponent<LetterBox>();
				letterBox.name = "LetterBox";
				letterBox.transform.parent = transform;
				letterBox.transform.localPosition = Vector3.zero;
				letterBox.transform.localRotation = Quaternion.identity;
				letterBox.transform.localScale = Vector3.one;
			}
			// Creates a fresh root under this object for the objects that PrefabCache parks.
			GameObject invalidObjectRoot = new GameObject( "PrefabCacheRoot" );
			invalidObjectRoot.transform.parent = transform;
			invalidObjectRoot.transform.localPosition = Vector3.zero;
			invalidObjectRoot.transform.localRotation = Quaternion.identity;
			invalidObjectRoot.transform.localScale = Vector3.one;

			PrefabCache.Instance.invalidObjectRoot = invalidObjectRoot.transform;
		}
		private Fade fade;
		private LetterBox letterBox;

		private static bool s_isFirstBootTracked = false;

		protected void Start()
		{
			_Start();
		}

		/// <summary>
		/// Start
		/// </summary>
		private void _Start()
		{
			// Prefs must be loaded first: accountUtil, sound volumes, the API region and the
			// notification settings below all read from playerPrefsModel.
			playerPrefsModel = PlayerPrefsModel.Load();
			accountUtil.Setup(playerPrefsModel);

			SoundManager.Instance.ApplySettings(playerPrefsModel.BGMVolume, playerPrefsModel.SEVolume);

			// ステート初期化
			this.State().Enter<BootState>();

			// フリーズが外部から解除できないので暫定対処
			ActionSender.Instance.OnError += HandleActionError;

			// HandleLog forwards only LogType.Exception entries to ReportError.
			Application.RegisterLogCallback(HandleLog);
			// MultiPlayManager may not exist yet, so the handler is attached by a coroutine that
			// waits for it.
			StartCoroutine(RegisterWebSocketErorrHandler());
			FramerateController.Instance.Register(this);

			ApiRequester.Instance.cityRegion = playerPrefsModel.region;	// ここでしか設定しないように。
			
			// The "game" scene loads additively alongside this one. Progress is exposed through
			// IsFinishLoadGameScene.
			loadGameScene = Application.LoadLevelAdditiveAsync("game");

			// ボタンポンポン。
			InputManager.Instance.OnBack += OnBack;

			// ローカル通知初期化
			LocalNotificationManager.Instance.Initialize();
			LocalNotificationManager.Instance.SetSetting(playerPrefsModel.PushEnabled, playerPrefsModel.PushPvPEnabled);
		}

		/// <summary>
		/// WebSocket エラーハンドリングを反映させるコルーチン
		/// </summary>
		private IEnumerator RegisterWebSocketErorrHandler()
		{
			// Polls once per frame until the manager instance appears. It then subscribes once and
			// ends.
			while (MultiPlayManager.Instance == null)
			{
				yield return 0;
			}
			MultiPlayManager.Instance.OnError += HandleWebsocketError;
		}

		/// <summary>
		/// ログインモデルを取得した後の処理
		/// </summary>
		public void AcquireLoginModel(LoginModel login)
		{
			currentLoginModel = login;

			// Only a PlayingLoginModel carries settings. For other login models, settingModel
			// keeps its previous value, which may be null, and null disables ReportError.
			if (currentLoginModel is PlayingLoginModel)
			{
				settingModel = (currentLoginModel as PlayingLoginModel).setting;
				settingModel.Apply();

				// The device's cached "language-id" takes precedence. When it differs from the
				// server's setting, it is pushed to the server with a callback that ignores the
				// result. Enum.Parse throws if the cached string names no Language member.
				string cacheLanguageId = PlayerPrefs.GetString("language-id");
				if( !string.IsNullOrEmpty( cacheLanguageId ) )
				{
					if( settingModel.language != (Language)System.Enum.Parse( typeof( Language ), cacheLanguageId ) )
					{
						// サーバー上ではキャッシュの言語が設定されていないので合わせる。
						Debug.Log( "Updated server language to: " + PlayerPrefs.GetString( "language-id" ) );
						President.Models.Apis.SetLanguage sl = new President.Models.Apis.SetLanguage( cacheLanguageId );
						sl.Request((e, t, w) => { });
					}
				}
			}
		}

		public void RegisterAssetIndexUpdateHandler()
		{
			AssetVersionManager.Instance.OnIndexUpdated += OnAssetIndexUpdated;
		}

		public void UnregisterAssetIndexUpdateHandler()
		{
			AssetVersionManager.Instance.OnIndexUpdated -= OnAssetIndexUpdated;
		}

		private void OnAssetIndexUpdated(string indexName, AssetIndex old, AssetIndex current)
		{
			// Only an update to the "Def" index reloads definitions. Every other index name is
			// ignored.
			if (indexName == "Def")
			{
				DefManager.ReloadAll();
			}
		}
		private void SetLocalNotification()
		{
			// Notifications are scheduled only while the player is in their own city and not in
			// multiplayer.
			if( Session.userNotNull() && Session.current.isMyCity && !Session.current.isMulti )
			{
				ILocalNotification noti = new CoinFullNotification( President.Models.Session.current.user.buildings );
				LocalNotificationManager.Instance.Register( noti );
				noti = new AllBuildingCompleteNotification(Session.current.user.buildings );
				LocalNotificationManager.Instance.Register( noti );
			}
		}

		protected void OnApplicationQuit()
		{
			QuitProcess();
		}

		/// <summary>
		/// Going to the background runs the same save and notification scheduling as quitting.
		/// Coming back cancels every pending local notification.
		/// </summary>
		protected void OnApplicationPause( bool pauseStatus )
		{
			if( pauseStatus )
			{
				QuitProcess();
			}
			else
			{
				LocalNotificationManager.Instance.CancelAll();
			}
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void QuitProcess()
		{
			// Registers the notifications first, then publishes them to the native side, then
			// saves prefs when they have been loaded.
			SetLocalNotification();
			LocalNotificationManager.Instance.PublishToNative();
			if (playerPrefsModel != null)
			{
				playerPrefsModel.Save();
			}
		}

		protected void OnApplicationFocus()
		{
		}

		/// <summary>
		/// 再起動する
		/// </summary>
		public void Reboot()
		{
			StartCoroutine(_Reboot());
		}

		/// <summary>
		/// 再起動を実行する
		/// </summary>
		private IEnumerator _Reboot()
		{
			rebooting = true;

			// Waits until ApiRequester is idle, or 10 seconds at most, before reloading.
			yield return this.WaitUntilOrTimeout(() => !ApiRequester.Instance.isWorking, 10f);

			RebootImmediate();
		}

		public static void RebootImmediate()
		{
			rebooting = true;
			// Reloads the "main" scene, which rebuilds Main and runs Awake and Start again.
			Application.LoadLevel("main");
		}

		int m_reportCount = 0;
		float m_lastReportedAt = 0;

		private void ReportError(string str)
		{
			// Nothing is reported until a PlayingLoginModel has supplied settings with
			// enableReport set.
			if (settingModel == null || !settingModel.enableReport) return;

			var now = Time.realtimeSinceStartup;

			// A report goes out only when more than 5 seconds have passed since m_lastReportedAt
			// and the counter is below 30. The counter goes up whenever the time check passes. For
			// example, the 31st such call sees 30, sends nothing, and moves the counter to 31, so
			// at most 30 reports are sent per instance.
			if (now - m_lastReportedAt > 5f)
			{
				if (m_reportCount++ < 30)
				{
					global::President.Models.Apis.SendCrashReport sr = new global::President.Models.Apis.SendCrashReport(str);
					sr.Request((e, t, w) => { });
				}
			}
		}

		/// <summary>
		/// エラーのログが出力された時の処理
		/// </summary>
		void HandleLog(string logString, string stackTrace, LogType type)
		{
			if (type == LogType.Exception)
			{
				// Reports the message and the stack trace, separated by a blank line.
				ReportError(string.Format("{0}\n\n{1}", logString, stackTrace));
			}
		}


		/// <summary>
		/// エラー処理を開始する
		/// </summary>
		public void HandleApplicationError(Error error)
		{
			// The debug flag suppresses both the report and the error panel.
			if(PresidentDebugCommands.ignoreError)
			{
				return;
			}
			
			// Only application errors from a session executor are reported to the server.
			// Websocket, API, action and def errors go straight to ProcessError.
			ReportError(error.ToString());
			ProcessError(error);
		}

		/// <summary>
		/// Websocket エラー処理を開始する
		/// </summary>
		private void HandleWebsocketError(Error error)
		{
			ProcessError(error);
		}

		/// <summary>
		/// APIリクエストエラー処理を開始する
		/// </summary>
		public void HandleApiError(Error error)
		{
			ProcessError(error);
		}

		/// <summary>
		/// APIリクエスト警告処理を開始する
		/// </summary>
		public void HandleApiWarning(Error error)
		{
			ProcessWarning(error);
		}

		/// <summary>
		/// アクション送信時のエラー処理を開始する
		/// </summary>
		private void HandleActionError(Error error)
		{
			ProcessError(error);
		}

		/// <summary>
		/// アクション送信時の互換性エラー処理を開始する
		/// </summary>
		private void HandleIncompatibleAction()
		{
			if(PresidentDebugCommands.ignoreError)
			{
				return;
			}
			
			// Uses a direct cast, so a current state that is not a MainStates.Base throws here,
			// unlike GetState.
			var state = (MainStates.Base)this.GetCurrentState<Main>();
			state.ProcessAlert(Error.CreateUnknown("使えない"));
		}

		/// <summary>
		/// エラー処理を実行する
		/// </summary>
		private void ProcessError(Error error, Panel.Layer panelLayer = Panel.Layer.FRONTMOST)
		{
			if(PresidentDebugCommands.ignoreError)
			{
				return;
			}
			
			var state = (MainStates.Base)this.GetCurrentState<Main>();

			// Shows the error on the given layer, frontmost by default, with a callback that
			// reboots the app. The current state is then frozen.
			state.ProcessError(error, e => Reboot(), panelLayer);
			state.Freeze();
		}

		private void ProcessWarning(Error error, Panel.Layer panelLayer = Panel.Layer.NORMAL)
		{
			if(PresidentDebugCommands.ignoreError)
			{
				return;
			}
		
			var state = (MainStates.Base)this.GetCurrentState<Main>();

			// Warnings only raise an alert. They neither freeze the state nor offer a reboot.
			state.ProcessAlert(error);
		}

		public void HandleDefDownloadError()
		{
			ProcessError(Error.DefDownloadError);
		}

		public void HandleDefLoadingError(string name, System.Exception exception)
		{
			// Unsubscribes before reporting, so only the first def exception per subscription
			// reaches the error panel.
			DefManager.OnCatchException -= HandleDefLoadingError;

			Error error = new ClientError("Def loading error:" + name + "\n", ErrorType.CRITICAL, false, exception, ClientErrorCode.NONE);
			ProcessError(error);
		}

		IEnumerator CalculatePastEvents( Session session )
		{
			// Replays offline progress from the player's area operatedAt to the current
			// TimeProvider time. The context is disposed once Forwarding has finished.
			using( OfflineCalculationContext context = new OfflineCalculationContext( session.areas.Get( session.user ).operatedAt, TimeProvider.time ) )
			{
				yield return context.Forwarding( session );
			}
		}

		/// <summary>
		/// 地面情報を作る
		/// </summary>
		private void SetGroundInfo(LoginModel model)
		{
			// Areas marked dontUseGroundInfo get a provider with no ground data. Otherwise ground
			// comes from the def of the area whose hash matches self.currentAreaHash.
			if( model.areaSetting.dontUseGroundInfo )
			{
				model.buildings.SetGroundInfo(new NullGroundInformationProvider());
				return;
			}	

			AreaModel areaOfTofutsuka = model.areas.GetByHash( model.self.currentAreaHash );
			FieldTypeGroundInfomationProvider provider = new FieldTypeGroundInfomationProvider();
			provider.SetUp( areaOfTofutsuka.def, model.areaSetting );
			model.buildings.SetGroundInfo( provider );
		}

		/// <summary>
		/// アカウントセットアップ
		/// </summary>
		public IEnumerator Setup(Action onComplete)
		{
			// When run through ProcessDevided, each ForceYield below ends that frame's time slice,
			// which spreads this set-up over several frames. The model must be a SingleLoginModel;
			// the "as" cast yields null for other types.
			m_loadingContext.Set(MainLoadingContext.PTStart);

			BGManager.Instance.Preload(currentLoginModel);

			yield return new ForceYield();

			GridFacade.Instance.Cleanup();

			yield return new ForceYield();

			var model = currentLoginModel as SingleLoginModel;
			// Restores locally saved insufficients and decks into the model before the session is
			// derived from it.
			model.SetInsufficients(playerPrefsModel.insufficients);
			model.user.SetDeck(playerPrefsModel.decks);

			AssetPreDownloader.Download(model.self, model.buildings, model.areas.GetByHash(model.self.currentAreaHash));
			yield return new ForceYield();

			SetGroundInfo( model );

			// Instructions queued by SinglePlayStart are applied once and then dropped, so a later
			// Setup does not reuse them.
			if (this.m_nextInstructions != null)
			{
				model.SetInstructions(this.m_nextInstructions);
				this.m_nextInstructions = null;
			}

			m_queue.Initialize(model.user, model.missions);

			yield return new ForceYield();

			// The event queue is initialised before the session is derived. Past events are then
			// forwarded before the grid is built, so the grid shows the caught-up city.
			Session session = model.DeriveSession();

			yield return new ForceYield();

			yield return CalculatePastEvents(session);

			DebugMain.DebugSetup(session);

			m_loadingContext.Set(MainLoadingContext.PTStartGrid);
			yield return GridFacade.Instance.Initialize(session, m_loadingContext);

			session.executor.OnError += HandleApplicationError;

			m_loadingContext.Set(MainLoadingContext.PTFinishGrid);

			GameUI.Instance.Setup(new ViewModels.GameViewModel(session, model.user, false, false, false));

			ViewModels.ItemFrameViewModel itemFrameModel = new ViewModels.ItemFrameViewModel();
			GameUI.Instance.itemFrame.GetComponent<Binders.BindingContext>().SetViewModel(itemFrameModel);
			GameUI.Instance.itemFrameModel = itemFrameModel;

			((TimeProvider.defaultProvider as TimeProvider)).timeScale = model.timeScale;

			CheckAchievement(model);

			// シェア報酬を受け取っていないなら、受け取る
			ResumeSNS();

			m_loadingContext.Set(MainLoadingContext.PTFinish);

			yield return 0;

			LocalNotificationManager.Instance.SetSetting(model.setting.enablePush, model.setting.enablePushPvp);

			if (onComplete != null)
			{
				onComplete();
			}

			// These are cached after onComplete. Later visits to other cities use them to restore
			// the player's own area and UI locks.
			loginUserModel = model.user;
			loginAreaModel = loginUserModel.area;
			loginLockUIs = model.lockUIs;
		}

		/// <summary>
		/// ベットマルチのセットアップする
		/// </summary>
		public IEnumerator BetMultiSetup(Action onComplete)
		{
			BGManager.Instance.Preload(currentLoginModel);

			GridFacade.Instance.Cleanup();
			// The same flow as ReplaySetup, with a BetMultiLoginModel and no loading-context
			// progress.
			var model = currentLoginModel as BetMultiLoginModel;
			m_queue.Initialize(model.user, null);

			SetGroundInfo( model );

			m_queue.Initialize(model.user, model.missions);

			Session session = model.DeriveSession();

			yield return GridFacade.Instance.Initialize(session, null);

			session.executor.OnError += HandleApplicationError;

			GameUI.Instance.Setup(new ViewModels.GameViewModel(session, model.user, false, true, false));

			if (onComplete != null)
			{
				onComplete();
			}
		}

		/// <summary>
		/// リプレイのセットアップする
		/// </summary>
		public IEnumerator ReplaySetup(Action onComplete)
		{
			BGManager.Instance.Preload(currentLoginModel);

			GridFacade.Instance.Cleanup();
			var model = currentLoginModel as ReplayLoginModel;
			m_queue.Initialize(model.user, null);
			
			SetGroundInfo( model );

			m_queue.Initialize(model.user, model.missions);

			Session session = model.DeriveSession();

			yield return GridFacade.Instance.Initialize(session, null);

			session.executor.OnError += HandleApplicationError;

			GameUI.Instance.Setup(new ViewModels.GameViewModel(session, model.user, false, true, false));

			if (onComplete != null)
			{
				onComplete();
			}
		}

		public IEnumerator MultiSetup(Action onComplete)
		{
			BGManager.Instance.Preload(currentLoginModel);

			GridFacade.Instance.Cleanup();
			var model = currentLoginModel as MultiLoginModel;

			// Only the self model and buildings are pre-downloaded; no area is passed.
			AssetPreDownloader.Download(model.self, model.buildings, null);

			SetGroundInfo( model );

			// Snapshots the model first. A throwaway session then runs a SinglePlayExecutor inside
			// the offline lock. After that the model is rebuilt from the snapshot, the throwaway
			// session is disposed, and ground info and the final session are created from the
			// restored copy. Nothing the first session changed in model objects carries over.
			var storedModel = Serializer.Serialize(model);

			Session session = model.DeriveSession();
			session.calculator.offlineLock.Lock();
			session.Push(new SinglePlayExecutor(session));
			session.calculator.offlineLock.Unlock();

			model = Serializer.Deserialize<MultiLoginModel>(storedModel);

			session.Dispose();

			SetGroundInfo( model );

			session = model.DeriveSession();

			m_queue.Initialize(model.user, null);

			yield return GridFacade.Instance.Initialize(session, null);

			session.executor.OnError += HandleApplicationError;

			// Only a MultiPlayExecutor reports incompatible actions. Any other executor type gets
			// no such handler.
			var multi = session.executor as MultiPlayExecutor;
			if (multi != null)
			{
				multi.OnIncompatibleAction += HandleIncompatibleAction;
			}

			MultiPlayLogManager.Instance.SetPastLogs(model.logs);

			GameUI.Instance.Setup(new ViewModels.GameViewModel(session, model.user, false, true, false));

			EventPanelEffectController.Instance.Initialize(session);

			loginUserModel = model.user;

			LocalNotificationManager.Instance.Register(model.notification);

			yield return 0;

			if (onComplete != null)
			{
				onComplete();
			}
		}

		public IEnumerator PseudoMultiSetup(Action onComplete)
		{
			BGManager.Instance.Preload(currentLoginModel);

			GridFacade.Instance.Cleanup();

			// Uses the session stored by PseudoMultiPlayStart instead of deriving one from a login
			// model.
			var model = this.pseudoSession;

			yield return GridFacade.Instance.Initialize(model, null);

			m_queue.Initialize(Session.current.user, null);

			GameUI.Instance.Setup(new ViewModels.GameViewModel(model, model.self, false, true, false));

			EventPanelEffectController.Instance.Initialize(model);

			yield return 0;

			// After the grid is ready, the default time provider is wrapped in a UnityTimeProvider
			// that starts from the current time.
			TimeProvider.SetDefaultProvider(new UnityTimeProvider(TimeProvider.time, TimeProvider.defaultProvider));

			if (onComplete != null)
			{
				onComplete();
			}
		}

		public IEnumerator ShowUserSetup(Action onComplete)
		{
			BGManager.Instance.Preload(currentLoginModel);

			yield return 0;

			GridFacade.Instance.Cleanup();

			// Whichever visited-city model type is current receives the player's own UserModel.
			// Other login model types are left as they are.
			var friend = (currentLoginModel as FriendLoginModel);
			if (friend != null)
			{
				friend.SetLoginUser(loginUserModel);
			}

			var rival = (currentLoginModel as RivalCityLoginModel);
			if (rival != null)
			{
				rival.SetLoginUser(loginUserModel);
			}

			var official = (currentLoginModel as OfficialCityLoginModel);
			if (official != null)
			{
				official.SetLoginUser(loginUserModel);
			}

			var model = currentLoginModel;

			// Swaps the login user's entry in the visited model's areas for the cached
			// loginAreaModel from Setup.
			model.areas.Remove(model.areas.Get(loginUserModel));
			model.areas.Add(loginAreaModel);

			SetGroundInfo( model );

			AssetPreDownloader.Download(model.self, model.buildings, null);
			
			var session = model.DeriveSession();

			session.lockUIs = loginLockUIs;

			yield return 0;

			m_queue.Initialize(model.user, session.missions);

			yield return GridFacade.Instance.Initialize(session, null);

			var multi = session.executor as MultiPlayExecutor;
			if (multi != null)
			{
				multi.OnIncompatibleAction += HandleIncompatibleAction;
			}

			// The last flag is true only when the visited city is a RivalCityLoginModel.
			GameUI.Instance.Setup(new ViewModels.GameViewModel(session, model.user, true, false, rival != null));

			yield return 0;

			if (onComplete != null)
			{
				onComplete();
			}
		}

		public IEnumerator ShowPseudoRivalCitySetup(Action onComplete)
		{
			BGManager.Instance.Preload(currentLoginModel);

			var session = this.pseudoSession;
			
			yield return 0;

			GridFacade.Instance.Cleanup();

			var login = (currentLoginModel as PseudoAttackLoginModel);
			// In pseudo attacks the session's self, not the cached loginUserModel, becomes the
			// login user.
			if (login != null) login.SetLoginUser(session.self);

			var model = currentLoginModel;

			model.areas.Remove(model.areas.Get(loginUserModel));
			model.areas.Add(loginAreaModel);

			SetGroundInfo( model );

			AssetPreDownloader.Download(model.self, model.buildings, null);

			session.lockUIs = loginLockUIs;

			yield return 0;

			m_queue.Initialize(Session.current.user, session.missions);

			yield return GridFacade.Instance.Initialize(session, null);

			GameUI.Instance.Setup(new ViewModels.GameViewModel(session, model.user, true, false, true));

			yield return 0;
			TimeProvider.SetDefaultProvider(new UnityTimeProvider(TimeProvider.time, TimeProvider.defaultProvider));

			if (onComplete != null)
			{
				onComplete();
			}
		}

		public void MultiPlayStart(int room, Panel panel)
		{
			// Plays the PvP start effect fully before entering MultiLoginState configured with the
			// room and panel.
			StartCoroutine( PlayPvPStartEffect(() => {
					// モデル指定してステート遷移開始
					this.State().Enter<MainStates.MultiLoginState>(state =>
					{
						state.Setup(room, panel);
					});
			}));
		}

		public void PseudoMultiPlayStart(Session session)
		{
			// Plays the PvP effect, then the airplane fade, and only then enters StartingState as
			// a pseudo multi login.
			StartCoroutine(PlayPvPStartEffect(() => {
				
				this.pseudoSession = session;
				SoundManager.Instance.PlaySE("121_e_move_airplain");
				UnityUtils.InvokeAfterCoroutine(this, StartCoroutine(SingletonBehaviour<Fade>.Instance.OutOnPlane(true, new GridLoadingContext(), "AirPlane001")), delegate{
					this.State().Enter<MainStates.StartingState>(state =>
					{
						state.Setup(MainStates.StartingState.LoginType.PseudoMulti, false, true);
					});
				});
			}));
		}

		public void PseudoAttackStart(Session session)
		{
			// Like PseudoMultiPlayStart, but with no PvP effect: it goes straight to the airplane
			// fade and a pseudo rival city login.
			this.pseudoSession = session;
			SoundManager.Instance.PlaySE("121_e_move_airplain");
			UnityUtils.InvokeAfterCoroutine(this, StartCoroutine(SingletonBehaviour<Fade>.Instance.OutOnPlane(true, new GridLoadingContext(), "AirPlane002")), () => {
				this.State().Enter<MainStates.StartingState>(state =>
				{
					state.Setup(MainStates.StartingState.LoginType.PseudoRivalCity, false, true);
				});
			});
		}

		public void SinglePlayStart(Panel panel)
		{
			SinglePlayStart( panel, null );
		}

		public void ChangeAreaStart( int nextAreaId )
		{
			m_nextInstructions = null;

			// When the viewed city belongs to another user, the player is first sent back to their
			// own city through VisitFriendConnectionState with the target area. Otherwise
			// ChangeAreaState moves them directly.
			if (Session.current.user.id != Session.current.self.id)
			{
				Debug.Log(
					"Session.current.cityRegion" + ApiRequester.Instance.cityRegion);
				//自分のエリアに移動させる
				var requestModel = new UserRelationshipModel(
					Session.current.self.id,
					ApiRequester.Instance.cityRegion,
					nextAreaId);
				this.State().Enter<VisitFriendConnectionState>(s =>
				{
					s.SetUserModel(requestModel);
				});
			}
			else
			{
				this.State().Enter<ChangeAreaState>(s =>
				{
					s.Setup(nextAreaId);
				});
			}
		}

		public void SinglePlayStart(Panel panel = null, SerializableAsset<Instructions>.Ref nextInstructions = null)
		{
			m_nextInstructions = nextInstructions;

			// Re-login leads back into Setup, which consumes the instructions stored on the
			// previous line.
			this.State().Enter<ReLoginState>(state => state.Setup(panel));
		}

		public YieldInstruction WaitForState<T>() where T : State<Main>
		{
			return WaitForState(typeof(T));
		}

		public YieldInstruction WaitForState(Type state)
		{
			// Compares exact types, so being in a subclass of the requested state does not end the
			// wait.
			return this.WaitWhile(() => (this.GetCurrentState()).GetType() != state);
		}

		public void CheckAchievement(SingleLoginModel model)
		{
			// Does nothing when there are no completed achievements or the native achievement
			// service is not connected.
			if (model.completeAchievements.IsNullOrEmpty()	|| !Native.Instance.isAchievementServiceConnected())	return;

			//アチーブメントが未連携の可能性あるから次回にかける預け
			this.accountUtil.SignIn(null);
			foreach (AchievementModel a in model.completeAchievements)
			{
				if (!a.depositCompleted)
				{
					Native.Instance.unlockAchievement(a);
					// Each unlock gets its own copy of the loop variable, so every handler matches
					// its own achievement key. A successful upload adds one to the user's notice
					// count.
					AchievementModel tempAchievement = a;
					SingletonBehaviour<NativeReceiver>.Instance.OnReceiveAchievementUnlock += delegate(string key)
					{
						if(tempAchievement.key == key)
						{
							global::President.Models.Apis.AchievementUpload aup = new global::President.Models.Apis.AchievementUpload(tempAchievement.id);
							aup.Request((x, y) => {
								if (x.hasError) return;
								model.user.notice += 1;
							});
						}
					};
				}
			}
		}

		private void ResumeSNS()
		{
			// Completes a pending share only when SHARE_SEND is "true". With a share id, the flag
			// is reset after the server responds. Without one, it is reset at once.
			if (PlayerPrefs.HasKey("SHARE_SEND"))
			{
				string shareSend = PlayerPrefs.GetString("SHARE_SEND");
				if (shareSend == "true")
				{
					string shareId = PlayerPrefs.GetString("SHARE_ID", string.Empty);
					if (!string.IsNullOrEmpty(shareId))
					{
						HttpManager.I.ShareScreenShot(shareId, response =>
						{
							Session.current.shareScreenShotModel = response.model;
							Session.current.user.notice += 1;

							PlayerPrefs.SetString("SHARE_SEND", "false");
						});
					}
					else
					{
						PlayerPrefs.SetString("SHARE_SEND", "false");
					}
				}
			}
		}

		private void OnBack()
		{
			(this.GetCurrentState() as MainStates.Base).OnBack();
		}

		private void OnDestroy()
		{
			// The handler is removed only when an InputManager instance still exists.
			if (InputManager.hasInstance)
			{
				InputManager.Instance.OnBack -= OnBack;
			}

		}

		public void UpdateLoginUserModel(UserModel userModel)
		{
			loginUserModel = userModel;
		}

		public void CleanupMemory()
		{
			// Unloads unused assets first, then forces a garbage collection.
			UnityUtils.UnloadUnusedAssets();
			GC.Collect();
		}

		/// <summary>
		/// Runs a long set-up coroutine in time slices: each frame it steps the routine (and the
		/// enumerators it yields) for up to sliceSeconds, and a ForceYield ends the slice early. A
		/// yield instruction or coroutine it yields is waited for as usual.
		/// </summary>
		public Coroutine ProcessDevided(IEnumerator routine, float sliceSeconds)
		{
			return StartCoroutine(_ProcessDevided(routine, sliceSeconds));
		}

		private IEnumerator _ProcessDevided(IEnumerator routine, float sliceSeconds)
		{
			// Nested enumerators are stepped inline through the stack, not started as separate
			// coroutines. Each frame can therefore run deep into a call chain. When a child
			// finishes, the parent resumes in the same frame.
			var stack = new Stack<IEnumerator>();
			stack.Push(routine);
			var sliceEnd = Time.realtimeSinceStartup + sliceSeconds;

			while (stack.Count > 0)
			{
				var current = stack.Peek();
				if (!current.MoveNext())
				{
					stack.Pop();
					continue;
				}

				var yielded = current.Current;
				if (yielded is IEnumerator)
				{
					stack.Push((IEnumerator)yielded);
					continue;
				}
				if (yielded is YieldInstruction)
				{
					// Any YieldInstruction is handed to Unity, and a new slice begins once it
					// completes.
					yield return yielded;
					sliceEnd = Time.realtimeSinceStartup + sliceSeconds;
					continue;
				}
				// Other yielded values such as 0 do not end the frame by themselves. For example,
				// with sliceSeconds at 0.01 the routine keeps stepping past each "yield return 0"
				// until 10 ms have elapsed or a ForceYield appears.
				if (yielded is ForceYield || Time.realtimeSinceStartup >= sliceEnd)
				{
					yield return null;
					sliceEnd = Time.realtimeSinceStartup + sliceSeconds;
				}
			}
		}

		void OnEnterState()
		{
		}

		FramerateController.State IFramerateRequester.GetRate()
		{
			// The frame rate is set to SLEEP while in game and ACTIVE in every other state.
			if(this.GetCurrentState() is MainStates.InGameState)
			{
				return FramerateController.State.SLEEP;
			}

			return FramerateController.State.ACTIVE;
		}

		public void SoftSleep()
		{
			this.State().Enter<SoftSleepState>();
		}

		private Material moveEffectScreenMaterial;
		Dictionary<string,List<Material>> swapMaterials = new Dictionary<string, List<Material>>();
		List<Building> targetBuildings = new List<Building>();
		/// <summary>
		/// Runs for about four seconds: a 0.5 s wait, a 0.5 s zoom and move to the head building, 1
		/// s of scan and color, 1 s of move, and 1 s fading the color back. Grid input and GameUI
		/// are locked throughout. The iTween "onupdate" names must match the OnUpdatePickup*
		/// methods on this object.
		/// </summary>
		System.Collections.IEnumerator PlayPvPStartEffect(Action onComplete)
		{
			GridFacade.Instance.StartPvPStartEffect();
			GridInput.Instance.Lock();
			// 都市の座標を取得
			Building targetBuilding = null;
			// The first building whose def type isHead is the target. When there is none,
			// onComplete runs at once with no effect.
			foreach(var building in GridFacade.Instance.buildings)
			{
				if(building.model.def.type.isHead)
				{
					targetBuilding = building;
					break;
				}
			}
			if(targetBuilding == null)
			{
				if(onComplete != null)
				{
					onComplete();
				}
				yield break;
			}

			targetBuilding.sprite.EachSegment(ss => ss.SetColor(Color.white, new ColorEffect(0f, 1f)));
			targetBuildings.Add(targetBuilding);

			foreach(var material in LayeredBatchingManager.Instance.Materials)
			{
				if(!material)
				{
					continue;
				}
				// Materials already on a MovePvP shader are logged and skipped, so they are not
				// recorded twice.
				if(material.shader.name.Contains("MovePvP"))
				{
					Debug.LogError("Error! Please check that PlayPvPStartEffect() are called twice! ");
					continue;
				}
			
				// Materials are grouped by their original shader name so they can be restored with
				// Shader.Find on that name. A material with no "MovePvP" variant is still
				// recorded, but its shader is left unchanged.
				if(!swapMaterials.ContainsKey(material.shader.name))
				{
					swapMaterials.Add(material.shader.name, new List<Material>());
				}
				swapMaterials[material.shader.name].Add(material);

				Shader pvpShader = Shader.Find(material.shader.name + "MovePvP");
				if(pvpShader == null)
				{
					continue;
				}
				material.SetVector("_PvPColorRate", Vector4.zero);
					material.shader = pvpShader;
			}

			var gridCamera = SingletonBehaviour<GridCamera>.Instance;
			GameUI.Instance.Lock();

			moveEffectScreenMaterial = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.RenderingPlane.renderer.material;
			var originShader = moveEffectScreenMaterial.shader;
			moveEffectScreenMaterial.shader = Shader.Find("Custom/ScreenEffect/MovePvP");

			yield return new WaitForSeconds(0.5f);

			gridCamera.ZoomTo(gridCamera.PinchMin, 0.5f);
			gridCamera.MoveTo((Vector2)GridFacade.GridToWorld(targetBuilding.pos), 0.5f, Tweening.Methods.easeOutQuad);

			yield return new WaitForSeconds(0.5f);

			// ムーブエフェクト
			SoundManager.Instance.PlaySE("017_e_teleport_start");
			Shader.SetGlobalFloat("_GridAlpha", 0f);

			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 2f, "time", 1f, "onupdate", "OnUpdatePickupScanPvP"));
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "onupdate", "OnUpdatePickupColorPvP"));
			yield return new WaitForSeconds(1f);

			// Puts back the screen-effect shader after the scan phase. The grid materials are
			// restored further down, once the move phase has finished.
			moveEffectScreenMaterial.shader = originShader;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "onupdate", "OnUpdatePickupMovePvP"));

			yield return new WaitForSeconds(1f);
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "OnUpdatePickupColorPvP"));
			yield return new WaitForSeconds(1f);

			GridInput.Instance.Unlock();
			GameUI.Instance.Unlock();
			GridFacade.Instance.StartNormal();

			foreach(var senddo in swapMaterials)
			{
				foreach(var material in senddo.Value)
				{
					if(!material)
					{
						continue;
					}
					material.shader = Shader.Find(senddo.Key);
				}
			}
			foreach (var building in targetBuildings)
			{
				if(!building)
				{
					continue;
				}
				building.sprite.EachSegment(ss => ss.SetColor(Color.white, new ColorEffect(0f, 0f)));
			}
			if(onComplete != null)
			{
				onComplete();
			}
			yield break;
		}

		void OnUpdatePickupColorPvP(float value)
		{
			// Drives the background monochrome and each recorded material's _Rate, skipping
			// destroyed materials.
			SingletonBehaviour<GridFacade>.Instance.OnUpdateBGMono(value);
			foreach(var senddo in swapMaterials)
			{
				foreach(var material in senddo.Value)
				{
					if(!material)
					{
						continue;
					}
					material.SetFloat("_Rate", value);
				}
			}
		}

		void OnUpdatePickupScanPvP(float value)
		{
			moveEffectScreenMaterial.SetFloat("_Rate", value);
		}

		void OnUpdatePickupMovePvP(float value)
		{
			foreach(var senddo in swapMaterials)
			{
				foreach(var material in senddo.Value)
				{
					if(!material)
					{
						continue;
					}
					material.SetFloat("_MoveRate", value);
				}
			}
		}

		public void ApplyBuildingSpriteSettings()
		{
			// When low-quality assets are disabled, only the device class matters. Otherwise low
			// quality is used when high visuals are off or the device is lower-end. For example,
			// high visuals on a lower device gives Setup(false, true, true).
			if (ConstantsDef.Instance.enableLowQualityAsset == false)
			{
				SlabPacker.Setup(LODManager.Instance.isLowerDevice, false, false);
			}
			else
			{
				var pp = playerPrefsModel;
				bool useLowQuality = !pp.isHighVisual || LODManager.Instance.isLowerDevice;

				SlabPacker.Setup(false, LODManager.Instance.isLowerDevice, useLowQuality);
			}
		}

		public void SwitchAccount(AdvancedLoginResponse account, WWW www)
		{
			// Stores the token from the response header with the account key. It then sets the
			// region, agreement and bundle-preload prefs, saves them and reboots, so the next boot
			// runs as the new account.
			HttpManager.Instance.StoreAuthInfo(
				www.responseHeaders["X-BRAROVIK-BCITY-TOKEN"], 
				account.key);

			var playerPrefs = playerPrefsModel;
			ApiRequester.Instance.cityRegion = playerPrefs.region;
			playerPrefs.agreement = true;
			playerPrefs.preloadCityBundles = true;
			playerPrefs.Save();

			SingletonBehaviour<Main>.Instance.Reboot();
		}
	}
}
