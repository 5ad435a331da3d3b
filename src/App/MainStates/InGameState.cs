/*
 * Acts as the hub of the main game screen. On entry it hooks UI, panel, polling and mob events to
 * handlers, and most of those handlers only enter a sub-state; on leave it detaches them and
 * tidies the menu, chat and countdown logo. Each frame, Update draws the end-of-match countdown
 * during multiplayer or rival-city play and checks for a finished session or attack. It then
 * either takes one item off the manager's event queue or, while a tutorial runs, lets only a
 * level-up through. LeaveImpl undoes EnterImpl's subscriptions, so entering again does not stack
 * duplicate handlers.
 */
#pragma warning disable 0168,0219
using UnityEngine;
using Model = President.Models;
using President;
using President.Models;
using System;
using System.Linq;
namespace President.App.MainStates
{
    /// <summary>
    /// ゲームメインの状態。
    /// </summary>
    public class InGameState : PlayingState
    {
        /// <summary>
        /// Countdown logo that Update creates once six or fewer seconds remain; LeaveImpl destroys
        /// it and clears the reference, so the next match builds a fresh one.
        /// </summary>
        private GameObject logoPvpEnd;
        /// <summary>
        /// Whole seconds remaining as seen in the previous frame; a countdown sound plays only when
        /// the current value differs from it, so each second sounds once instead of every frame.
        /// </summary>
        private int prevPvpCount;
        public InGameState()
        {
        }

        /// <summary>
        /// 通知受け取り可能か否か。ゲームメインであれば受け取り可能。
        /// </summary>
        public override bool isReadyForNotify
        {
            get
            {
                // Always true, so notifications are accepted whenever this state is asked.
                return true;
            }
        }

        /// <summary>
        /// ゲームメイン状態に遷移する。
        /// </summary>
        protected override void EnterImpl()
        {
            // Sound effects are allowed again as soon as the main screen is entered.
            facade.PermitSE();

            // Each subscription below has a matching unsubscription in LeaveImpl; adding a handler
            // here without removing it there leaves it firing after exit and adds a duplicate on
            // every re-entry.
            SingletonBehaviour<PollingController>.Instance.OnFriendEvent += FriendEvent;
            // 紐付けたイベントの連結
            gameUI.viewModel.OnBattle +=  OnBattle;
            gameUI.viewModel.OnMap += OnMap;
            gameUI.viewModel.OnSetUp += OnSetUp;
            gameUI.viewModel.OnSetUpLog += OnSetupLog;
            gameUI.viewModel.OnSetUpNews += OnSetUpNews;
            gameUI.viewModel.OnSetUpHelp += OnSetUpHelp;
            gameUI.viewModel.OnSetUpHelpForTeamPvP += OnSetUpHelpForTeamPvP;
            gameUI.viewModel.OnShowProgressForTeamPvP += OnShowProgressForTeamPvP;
            gameUI.viewModel.OnOpenPictureBook += OnOpenPictureBook;
            gameUI.viewModel.OnOpenProfile+=OnOpenProfile;
            gameUI.viewModel.OnAchievement += OnAchievement;
            gameUI.viewModel.OnShop += OnShop;
            gameUI.viewModel.OnHome += OnHome;
            gameUI.viewModel.OnMission += OnMission;
            gameUI.viewModel.OnUpgrade += OnUpgrade;
            gameUI.viewModel.OnLevelUp += OnLevelUp;
            gameUI.viewModel.OnView += OnView;
            gameUI.viewModel.OnFriend += OnFriend;
            gameUI.viewModel.OnGoToRivalCity += OnGoToRivalCity;
            gameUI.viewModel.OnPresent += OnPresent;
            gameUI.viewModel.OnStorage += OnStorage;
            gameUI.viewModel.OnExtendArea += OnExtendArea;
            gameUI.viewModel.OnEdit += OnEdit;
            gameUI.viewModel.OnCamera += OnCamera;
            gameUI.viewModel.OnRanking += OnRanking;
            gameUI.viewModel.OnMail += OnMail;

            SingletonBehaviour<Views.PanelManager>.Instance.OnPanelShow += OnPanelShow;

            gameUI.viewModel.OnFollow += OnFollow;
            gameUI.viewModel.OnUnfollow += OnUnfollow;
            gameUI.OnShipping += OnShipping;
            gameUI.OnMarket += OnMarket;
            gameUI.OnInfoWindow += OnInfoWindow;
            Singleton<MobController>.Instance.OnEvent += OnMobEvent;

            // A reserved hunt is synced to the user only when a friend exists or multiplayer is
            // ready, and never while a rival city is being viewed.
            if (Session.current.isExistFriend || SingletonBehaviour<Networking.MultiPlayManager>.Instance.isReady)
            {
                if (Session.current.reservedHunt != null && !Session.current.isRivalCity)
                {
                    Session.current.user.HuntSync (Session.current.reservedHunt, Session.current.self);
                }
            }

            // The multiplayer status is requested only while it is still unknown and the player is
            // in their own city in single-player mode; once stored, later entries skip the request
            // while it stays set.
            if (Session.current.multi == null && Session.current.isMyCity && !Session.current.isMulti && !Session.current.isRivalCity) {
                ProcessApi (new Models.Apis.GetMultiPlayStatus (), (Models.Apis.MultiPlayStatusModel model) => {
                    Session.current.multi = model;


                    // The PvP count from the response is stored in the session before the mission
                    // check, so the check runs against the updated count.
                    Session.current.SetPvpCount (model.missionCondition.condition.pvpCount);

                    if(Session.current.missions != null){
                        Session.current.missions.CheckCondition<Models.PVPCountCondition>(null,1);
                    }

                    // Marks the view model dirty so the UI is redrawn with the newly stored
                    // status.
                    gameUI.viewModel.SetDirty();
                });
            }

            // The Facebook-connection mission condition is checked on every entry while the player
            // is logged in.
            if(Session.current.missions != null && FacebookController.Instance.isLoggedIn){
                Session.current.missions.CheckCondition<Models.ConnectFacebookCondition>(null,1);
            }

            gameUI.AreaDirectionArrowButton.RefreshAreaArrowButton();

            ageVerfication.Refrash ();
            // Runs Update at once so that, if this state is already active, queued events and the
            // countdown are handled on entry instead of on the next frame.
            Update ();
        }
        
        /// <summary>
        /// ランキングボタンが押された時のハンドラ
        /// </summary>
        private void OnRanking() {
            Enter<PlayerRankingState> ();
        }

        /// <summary>
        /// カメラが押された事のイベントハンドラ
        /// </summary>
        private void OnCamera()
        {
            // Screenshot sharing is offered only when the session holds share data; otherwise the
            // camera button does nothing.
            var shareData = Session.current.shareScreenShotModel;
            if (shareData != null) {
                Enter<ShareScreenShotState> (p => {
                    p.Set(shareData.reward, null, shareData);
                });
            }
        }

        /// <summary>
        /// 挨拶できる状態であれば、挨拶状態に遷移する。
        /// </summary>
        private void TryEnterGreeting()
        {
            // Greeting opens only when multiplayer is not ready, no friend's city is being viewed
            // and the session is not multiplayer; DispatchEvent calls this for visitor events,
            // which are otherwise consumed with no state change.
            if (!SingletonBehaviour<Networking.MultiPlayManager>.Instance.isReady && 
                !Session.current.isFriendView && 
                !Session.current.isMulti)
            {
                Enter<GreetFriendConnectionState>();
            }
        }

        /// <summary>
        /// ゲームメイン状態から抜ける。
        /// </summary>
        protected override void LeaveImpl()
        {
			// Detaching and the UI reset are skipped when the game UI object is gone (Unity treats
			// a destroyed object as false here), but the code after this block still runs.
			if (gameUI) {
                SingletonBehaviour<PollingController>.Instance.OnFriendEvent -= FriendEvent;
                
                gameUI.viewModel.OnBattle -=  OnBattle;
                gameUI.viewModel.OnMap -= OnMap;
                gameUI.viewModel.OnSetUp -= OnSetUp;
                gameUI.viewModel.OnSetUpLog -= OnSetupLog;
                gameUI.viewModel.OnSetUpNews -= OnSetUpNews;
                gameUI.viewModel.OnOpenPictureBook -= OnOpenPictureBook;
                gameUI.viewModel.OnOpenProfile -= OnOpenProfile;
                gameUI.viewModel.OnSetUpHelp -= OnSetUpHelp;
                gameUI.viewModel.OnSetUpHelpForTeamPvP -= OnSetUpHelpForTeamPvP;
                gameUI.viewModel.OnShowProgressForTeamPvP -= OnShowProgressForTeamPvP;
                gameUI.viewModel.OnAchievement -= OnAchievement;
                gameUI.viewModel.OnShop -= OnShop;
                gameUI.viewModel.OnHome -= OnHome;
                gameUI.viewModel.OnMission -= OnMission;
                gameUI.viewModel.OnUpgrade -= OnUpgrade;
                gameUI.viewModel.OnLevelUp -= OnLevelUp;
                gameUI.viewModel.OnView -= OnView;
                gameUI.viewModel.OnFriend -= OnFriend;
                gameUI.viewModel.OnGoToRivalCity -= OnGoToRivalCity;
                gameUI.viewModel.OnPresent -= OnPresent;
                gameUI.viewModel.OnStorage -= OnStorage;
                gameUI.viewModel.OnExtendArea -= OnExtendArea;
                gameUI.viewModel.OnEdit -= OnEdit;
                gameUI.viewModel.OnMail -= OnMail;
                SingletonBehaviour<Views.PanelManager>.Instance.OnPanelShow -= OnPanelShow;

                gameUI.viewModel.OnFollow -= OnFollow;
                gameUI.viewModel.OnUnfollow -= OnUnfollow;
                gameUI.OnShipping -= OnShipping;
                gameUI.OnMarket -= OnMarket;
                gameUI.OnInfoWindow -= OnInfoWindow;
                gameUI.viewModel.OnCamera -= OnCamera;
                gameUI.viewModel.OnRanking -= OnRanking;
                // Guarded because the singleton instance may be null at this point.
                if (Singleton<MobController>.Instance != null)
                {
                    Singleton<MobController>.Instance.OnEvent -= OnMobEvent;
                }
                // Collapses the menu and chat toggles and closes minor UI, so they start closed
                // the next time this screen is shown.
                if (gameUI.MenuButton != null){
                    gameUI.MenuButton.opened = false;
                }
                if (gameUI.ChatButton != null){
                    gameUI.ChatButton.Toggle = false;
                }
                gameUI.viewModel.CloseMinorUI();
            }
            gameUI.AreaDirectionArrowButton.hide ();
            // Stopping by string only affects coroutines started with the same string name.
            StopCoroutine("PollingFriendVisiting");
            if (logoPvpEnd != null) {
                Destroy(logoPvpEnd.gameObject);
                logoPvpEnd = null;
            }
        }
        /// <summary>
        /// パネル表示のイベントハンドラ
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnPanelShow (Panel obj)
        {
            // Whenever any panel appears, the menu and chat collapse and minor UI closes (the same
            // reset LeaveImpl performs), so these overlays do not stay open under the new panel.
            if (gameUI.MenuButton != null){
                gameUI.MenuButton.opened = false;
            }
            if (gameUI.ChatButton != null){
                gameUI.ChatButton.Toggle = false;
            }
            gameUI.viewModel.CloseMinorUI();
        }
        /// <summary>
        /// メールイベントハンドラ
        /// </summary>
        private void OnMail ()
        {
            // The mail page opens in the web view, and closing it goes through CloseOnSetUp back
            // to InGameState.
            Enter<SetUpStates.WebViewState> (state => state.Initialize (new Models.WebPage.Mail (),CloseOnSetUp));
        }
        /// <summary>
        /// 対戦パネルの戦うボタンが押されたイベントハンドラ
        /// </summary>
        private void OnBattle()
        {
            // In multiplayer, the fight button first asks to return to single-player; otherwise
            // matchmaking is entered through the Main state's Enter instead of this state's own
            // Enter.
            if(Session.current.isMulti){
                Enter<ConfirmReturnToSingleState> ();
            }else{
                manager.State<Main>().Enter<MatchingState>();
            }
        }
        /// <summary>
        /// 対戦パネルの街を見るが押された時の処理。
        /// </summary>
        private void OnMap()
        {
            // Outside multiplayer, the view-town button does nothing here.
            if(Session.current.isMulti){
                Enter<ConfirmReturnToSingleState> ();
            }
        }
        /// <summary>
        /// マップパネルの友達ボタンが押された時の処理。
        /// </summary>
        private void OnFriend()
        {
            Enter<FriendSelectState> ();
        }
        /// <summary>
        /// 対戦パネルの友達の街に行くボタンが押された時の処理。
        /// </summary>
        private void OnGoToRivalCity()
        {
            // Branches are checked in order: unfinished attack tutorial, no usable attacker,
            // already in a rival city, then the confirmation to go to one. Example: a player who
            // finished the tutorial but whose attackers all have count 0 gets the alert even while
            // in a rival city.
            if(!Models.Defs.SceneDefExtensions.IsFinish(Models.Defs.SceneDef.Get("TUTORIAL_ATTACK_UNLOCK_INSTRUCTION"), Models.Session.current.user)) {
                Tutorial.Instructions instructions = Models.SerializableAsset<Tutorial.Instructions>.Get("TUTORIAL_ATTACK_INSTRUCTION");
                SingletonBehaviour<Tutorial.TutorialController>.Instance.ExecuteTutorial(instructions);
                // Panels are locked globally while the tutorial instructions run.
                lockerControllers.Lock(PanelBase.GlobalLock);
            } else if (!Models.Session.current.user.items.GetAttackers().Any(a => a.count > 0)) {
                var message = GameString.GetString(Message.Common_msg.HAVE_NO_ATTACKER);
                // Dismissing the alert re-enters InGameState through the Main state.
                GameUI.Instance.ShowAlertDialog(message, ()=>{
                    manager.State<Main>().Enter<InGameState>();
                });
            } else if (Session.current.isRivalCity) {
                // The current retry count is sent with the attack request, then incremented in the
                // response callback before the friend-visit state is entered with the returned
                // relationship.
                int retryCount = Singleton<AttackerController>.Instance.attackRetryCount;
                var attack = new Models.Apis.AttackEntry(0, retryCount);
                ProcessApi(attack, (Models.UserRelationshipModel m) => {
                    Singleton<AttackerController>.I.attackRetryCount++;
                    manager.State<Main> ().Enter<VisitFriendConnectionState> (s => s.SetUserModel (m, false, true));
                });
            }
            else {
                manager.State<Main>().Enter<ConfirmGoToRivalCityState>();
            }
        }
        /// <summary>
        /// 設定パネルの「設定」ボタンが押された時の処理。
        /// </summary>
        private void OnSetUp()
        {
            Enter<SetUpStates.SetUpState>();
        }
		/// <summary>
		/// 設定パネルの「ログ」ボタンが押された時の処理
		/// </summary>
		private void OnSetupLog()
        {
            Enter<SetUpStates.LogState>();
        }
        /// <summary>
        /// 設定パネルの、「お知らせ」ボタンが押された時の処理。
        /// </summary>
        private void OnSetUpNews()
        {
            Enter<SetUpStates.WebViewState>(state => state.Initialize(new Models.WebPage.News(), CloseOnSetUp));
        }
        /// <summary>
        /// 設定パネルの、「ヘルプ」ボタンが押された時の処理。
        /// </summary>
        private void OnSetUpHelp()
        {
            Enter<SetUpStates.WebViewState>(state => state.Initialize(new Models.WebPage.Help(), CloseOnSetUp));
        }
        private void OnOpenPictureBook()
        {
            Enter<PictureBookState>();
        }
        private void OnOpenProfile()
        {
            // MyProfileState reads a static close action, so it is assigned before entering;
            // closing hides the panels and returns to InGameState.
            SetUpStates.MyProfileState.OnCloseAction = new ViewModels.Command( () => {
                panels.Hide();
                manager.State<Main>().Enter<InGameState>();
            });
            Enter<SetUpStates.MyProfileState>();
        }
        /// <summary>
        /// チームPvP用ヘルプ画面へ
        /// </summary>
        private void OnSetUpHelpForTeamPvP()
        {
            // The help page path comes from the session's team PvP help setting.
            Enter<SetUpStates.WebViewState>(state => state.Initialize(new Models.WebPage.HelpForTeamPvP(Session.current.teamPvPHelpPath), CloseOnSetUp));
        }
        private void OnShowProgressForTeamPvP()
        {
            Enter<ShowProgressTeamMultiState>();
        }
        
        /// <summary>
        /// 閉じるボタン押下後の共通処理
        /// </summary>
        private void CloseOnSetUp()
        {
            // Shared close callback for the web view pages opened above; it returns to InGameState
            // through the Main state.
            manager.State<Main>().Enter<InGameState>();
        }

        /// <summary>
        /// 実績ボタン押下時の処理。
        /// </summary>
        private void OnAchievement()
        {
            // Does nothing when the platform achievement service is unavailable; when it is
            // already connected, the list opens directly.
            if (!NetworkNative.isAchievementServiceAvailable()) {
                return;
            }

			if (NetworkNative.isAchievementServiceConnected())
            {
                NetworkNative.showAchievementsList();
            }
            else
            {
                // When not connected, the UI is locked and a one-shot sign-in handler is attached
                // before sign-in starts, so the list opens once the result arrives.
                gameUI.Lock();
                SingletonBehaviour<NativeReceiver>.Instance.OnSignin += OnSigninToAchievementService;
                manager.accountUtil.SignIn(null);
            }
        }

        /// <summary>
        /// 実績サービスへの接続の終了を受け取る。
        /// </summary>
        /// <param name="succeeded">true: 成功, false: 失敗</param>
        private void OnSigninToAchievementService(bool succeeded)
        {
            // Unlocks the UI and detaches itself so later sign-ins do not reopen the list; the
            // list is shown whether or not sign-in succeeded.
            gameUI.Unlock();
            SingletonBehaviour<NativeReceiver>.Instance.OnSignin -= OnSigninToAchievementService;
            NetworkNative.showAchievementsList();
        }

        /// <summary>
        /// ショップボタン押下時の処理。
        /// </summary>
        private void OnShop()
        {
            Enter<ShopState>();
        }
                
        /// <summary>
        /// ホームボタン押下時の処理。
        /// </summary>
        private void OnHome()
        {
            // Home always asks for confirmation to return to single-player, while OnBattle and
            // OnMap do so only in multiplayer.
            Enter<ConfirmReturnToSingleState> ();
        }
                
        /// <summary>
        /// フォロー解除の処理
        /// </summary>
        private void OnUnfollow()
        {
            // One FollowingState handles both directions; the flag given to SetUp selects unfollow
            // (false) or follow (true).
            Enter<FollowingState>(p => p.SetUp(false));
        }
                
        /// <summary>
        /// フォローする処理
        /// </summary>
        private void OnFollow()
        {
            Enter<FollowingState>(p => p.SetUp(true));
        }

        /// <summary>
        /// ミッションボタン押下時の処理。
        /// </summary>
        private void OnMission()
        {
            Enter<MissionState>();
        }

        /// <summary>
        /// 配送モーダルの起動
        /// </summary>
        /// <param name="model">Model.</param>
        private void OnShipping(Model.BuildingModel model)
        {
            Enter<ShippingState>(s => s.Setup(model));
        }

        /// <summary>
        /// マーケット販売モーダル起動
        /// </summary>
        /// <param name="model">Model.</param>
        private void OnMarket(Model.BuildingModel model)
        {
             Enter<MarketSellState>(s => s.Setup(model));
        }

        /// <summary>
        /// 贈り物ボタン押下時の処理。
        /// </summary>
        private void OnPresent()
        {
            Enter<PresentState>();
        }

        /// <summary>
        /// 倉庫ボタン押下時の処理。
        /// </summary>
        private void OnStorage()
        {
            // The flag is the negation of the feature's availability: it is true when
            // SCHEDULE_OPEN_BUILDING_STORAGE is not available.
            bool openBuildingStorage = !SingletonBehaviour<Grid.GridFacade>.Instance.features[FeatureType.SCHEDULE_OPEN_BUILDING_STORAGE].isAvailable;
			Enter<StorageState>(s => s.Setup(openBuildingStorage));
        }

        /// <summary>
        /// 区画拡張ボタン押下時の処理。
        /// </summary>
        private void OnExtendArea()
        {
            Enter<MultiChooseExtendDirectionState> ();
        }
        
        /// <summary>
        /// 編集メニューボタン押下時の処理。
        /// </summary>
        private void OnEdit()
        {
            Enter<EditSelectState>();
        }

        private void MoveToNextArea(int areaId) 
        {
            Enter<ChangeAreaState>(s => s.Setup(areaId));
        }
        
        /// <summary>
        /// 情報ウィンドウの起動
        /// </summary>
		/// <param name="user">部屋の持ち主情報</param>
        /// <param name="building">ビルモデル</param>
        private void OnInfoWindow(Model.UserModel user, Grid.Building building)
        {
            Enter<InfoWindowState>(s => s.Setup(user, building));
        }

        private void OnMobEvent(MobController.MobEvent e)
        {
            // Only balloon-opening events are handled; any other mob event type is ignored.
            bool visible = (e.type == MobController.MobEvent.Type.OPEN_BALLOON);
            if (visible) {
                /// ハント追跡可能？
                bool matchHuntTrace = VersionContext.IsCompatibleWith(108) &&
                                      Models.Defs.ConstantsDef.Instance.huntHelpMob != null;
                // The id comparison runs only after the null check above, so huntHelpMob is never
                // dereferenced while null.
                if(matchHuntTrace){
                    matchHuntTrace &= e.mob.def.id == Models.Defs.ConstantsDef.Instance.huntHelpMob.id;
                }
                if(matchHuntTrace){
                    Enter<HuntHelpMobMessageState>(x => x.Setup(e.mob, null));
                }else{
                    // A non-hunt mob without a mission opens nothing; travel and challenge
                    // missions use the travel message state, and any other mission uses the
                    // mission message state.
                    if(e.mob.mission != null)
                    {
                        if(e.mob.mission.isTravel || e.mob.mission.isChallenge)
                        {
                            Enter<TravelMobMessageState>(x => x.Setup(e.mob, e.mob.mission.missionMessage.mission));
                        }
                        else
                        {
                            Enter<MissionMobMessageState>(x => x.Setup(e.mob, e.mob.mission.missionMessage.mission));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// ゲームイベントキューから選び、イベント処理を行います。
        /// </summary>
        private void DispatchEvent()
        {
			// Handles at most one queued event per call, and Update calls this once per frame, so
			// a backlog drains one event per frame; nothing is taken while the facade is not in
			// normal mode.
			if (manager.eventQueue.count <= 0) return;
            if (!facade.IsNormalMode()) return;

            var evt = manager.eventQueue.Dequeue();
            // A null item has already been dequeued, so it is consumed silently.
            if (evt == null) return;

			// Visitor events go back through Postpone while a tutorial is processing, so the
			// greeting waits until it ends; this branch returns before any building selection is
			// cleared.
			if (evt.Match<Model.VisitorEvent>(x => true)) {
                if (SingletonBehaviour<Tutorial.TutorialController>.Instance.processing) {
					manager.eventQueue.Postpone(evt);
                }else{
					TryEnterGreeting();
                }
				return;
            }
			
			// Every non-visitor event clears the current building selection before its own
			// handling.
			SingletonBehaviour<Grid.GridInput>.Instance.UnselectBuilding();
			
			// The checks below are independent ifs, but an event has a single type, so at most one
			// of them acts. The two REQUEST_ types are re-emitted on the user model as their
			// non-request counterparts instead of opening a state.
			if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.REQUEST_UPDATE_RESERVED_STORAGE)) {
				var evt1 = evt.GetEvent<Model.UserModel.Event>();
				Session.current.user.Emit(Model.UserModel.EventType.UPDATE_RESERVED_STORAGE, evt1.param);
			}

			if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.REQUEST_MULTI_EVENT_MESSAGE))
            {
				var evt1 = evt.GetEvent<Model.UserModel.Event>();
                Session.current.user.Emit(Model.UserModel.EventType.MULTI_EVENT_MESSAGE, evt1.param);
            }

			// In multiplayer, a level-up event has still been dequeued but opens no screen.
			if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.LEVEL_UP) && !Session.current.isMulti) {
				Enter<LevelUpState>(x => x.Setup(evt.GetEvent<Model.UserModel.Event>().param as Model.Defs.LevelDef));
			}
			
			if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.START_TUTORIAL)) {
				Enter<StartTutorialState>(x => x.Setup(evt.GetEvent<Model.UserModel.Event>().param as Model.Defs.SceneDef));
			}

			if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.FINISH_MISSION)) {
				// Only a dummy mission payload opens the clear screen; a finish event carrying any
				// other payload is consumed with no effect.
				var dummyMission = evt.GetEvent<Model.UserModel.Event>().param as Model.DummyMissionModel;
				if (dummyMission != null) {
					Enter<DummyMissionClearState>(s => s.Setup(dummyMission));
				}
			}
			
			if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.TROUBLE_REWARD)) {
				Enter<HappeningCompleteState>(s => s.Setup(evt.GetEvent<Model.UserModel.Event>().param as Model.HappeningModel));
			}
			
			if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.HUNT_COMPLETE)) {
                var hunt = evt.GetEvent<Model.UserModel.Event>().param as Model.HuntingModel;
                // Hunt completion shows no bonus reward, hence the explicit null.
                Model.Reward bonus = null;
				Enter<HappeningCompleteState>(s => s.Setup(hunt.completeReward, bonus, hunt.characterImage, hunt.completeTitleAsset));
            }

            if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.SKILL_INVOKE)) {
                Enter<StaffInvokeEffectState>(s => s.Set(evt.GetEvent<Model.UserModel.Event>().param as Grid.SkillInvokeContext));
            }
            
            if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.CAPTURE_FIRST)) {
                // These capture events use direct casts, so the payload must be the matching
                // target data type; any other type throws InvalidCastException.
                var param = (Model.CaptureFirstTargetData)evt.GetEvent<Model.UserModel.Event>().param;
                Enter<PictureBookState>(s => s.SetUpTarget(param.eventId, param.targetId));
            }
            
            if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.CAPTURE_AMOUNT)) {
                var param = (Model.CaptureAmountTargetData)evt.GetEvent<Model.UserModel.Event>().param;
                Enter<PictureBookState>(s => s.SetUpTarget(param.eventId, param.targetId));
            }
            
            if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.CAPTURE_EVOLUTION)) {
                var param = (Model.CaptureEvolutionTargetData)evt.GetEvent<Model.UserModel.Event>().param;
                Enter<PictureBookState>(s => s.SetUpTarget(param.eventId, param.targetId));
            }
            
            if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.CAPTURE_GENRE_COMPLETE)) {
                var data = evt.GetEvent<Model.UserModel.Event>().param as Model.CaptureGenreCompleteTargetData;
                // Genre completion and full completion share the happening-complete screen with
                // the CompletePictureBook title.
                Enter<HappeningCompleteState>(s => s.Setup(data.rewards, (Model.Reward)null, data.fileName, "CompletePictureBook"));
            }
            
            if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.CAPTURE_ALL_COMPLETE)) {
                var data = evt.GetEvent<Model.UserModel.Event>().param as Model.CaptureAllCompleteTargetData;
                Enter<HappeningCompleteState>(s => s.Setup(data.rewards, (Model.Reward)null, data.fileName, "CompletePictureBook"));
            }
			
     		if (evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.REQUEST_SHOW_LOGIN_EVENT)) {
				var evt1 = evt.GetEvent<Model.UserModel.Event>();
				// The integer payload picks the screen: 1 opens the attack log, 2 the periodic
				// ranking, and any other value opens nothing.
				if ((int)evt1.param == 1) Enter<AttackLogState>();
				if ((int)evt1.param == 2) Enter<PeriodicPlayerRankingState>();
			}	
        }

        /// <summary>
        /// ゲームイベントキューから選び、イベント処理を行います。
        /// 但し、ゲームメイン状態に遷移する必要のあるイベント。
        /// そのため、ステート内でのみ使用して下さい。
        /// </summary>
        private void TutorialEvent()
        {
            // While a tutorial runs, only a level-up at the head of the queue is considered, and
            // only when the tutorial itself requests LEVEL_UP.
            if (manager.eventQueue.count <= 0) return;

            // Peek leaves the event queued, so a level-up the tutorial is not ready for stays in
            // place for later.
            var evt = manager.eventQueue.Peek();
            if (evt == null || !evt.Match<Model.UserModel.Event>(x => x.type == Model.UserModel.EventType.LEVEL_UP)) return;

			SingletonBehaviour<Grid.GridInput>.Instance.UnselectBuilding();
			
            // The tutorial's requested event is read only after the queue head is confirmed to be
            // a level-up; any other request leaves the queue untouched.
            var command = SingletonBehaviour<Tutorial.TutorialController>.Instance.GetEvent();
            if (command != Tutorial.TutorialEventType.LEVEL_UP) return;

            if (!Session.current.isMulti) {
				// Removed only here, right before the level-up screen opens; in multiplayer it
				// stays at the head of the queue.
				manager.eventQueue.Dequeue();
                Enter<LevelUpState>(x => x.Setup(evt.GetEvent<Model.UserModel.Event>().param as Model.Defs.LevelDef));
            }
        }

        /// <summary>
        /// 毎フレームの処理。
        /// </summary>
        protected override void Update()
        {
            base.Update();

            // Base processing runs every frame, but everything below runs only while this state is
            // the active one.
            if (!isActiveState) return;
            if (Session.current.isMulti || Session.current.isRivalCity) {
                // Multiplayer counts down to the area's end time, and a rival-city visit counts
                // down to the attack end time.
                var endAt = Session.current.isMulti ? Session.current.areaSetting.endAt : Session.current.attackEndAt;
                var appProgress = endAt - TimeProvider.time;
                // Rounded up to whole seconds: 4.3 seconds left gives 5, 0.2 gives 1, and an
                // overrun of -0.5 gives 0.
                int secs = Mathf.CeilToInt((float)appProgress.TotalSeconds);
                if (secs <= 6) {
                    Animation animation = null;
                    if (logoPvpEnd == null) {
                        // Instantiated once from Resources, parented under the UI's centre anchor
                        // and scaled up; its animation is stopped so that sampling below drives it
                        // instead of normal playback.
                        logoPvpEnd = (GameObject)Instantiate(Resources.Load("Logo/logo_pvpend"));
                        logoPvpEnd.transform.parent = GameUI.Instance.Anchors.Center.transform;
                        logoPvpEnd.transform.localPosition = new Vector3(0, 0, 0.5f);
                        logoPvpEnd.transform.localRotation = Quaternion.identity;
                        logoPvpEnd.transform.localScale = new Vector3(100, 100, 100);
                        animation = logoPvpEnd.GetComponentInChildren<Animation>();
                        animation.Stop();
                    }
                    else
                    {
                        animation = logoPvpEnd.GetComponentInChildren<Animation>();
                    }
                    // Animation time is how far into the final six seconds the clock is: 4.3
                    // seconds left gives 1.7, and it keeps growing after the deadline passes.
                    float seconds = Mathf.Max(0, -(float)appProgress.TotalSeconds + 6.0f);
                    animation[animation.clip.name].time = seconds;
                    animation[animation.clip.name].enabled = true;
                    // Sample applies the pose for that time immediately, so the logo follows the
                    // real clock even when frames are dropped.
                    animation.Sample();
                    
                    // PVP終了カウントダウン
                    if (secs > 0 && prevPvpCount != secs) {
                        if (secs == 1) {
                            SoundManager.Instance.PlaySE ("021_e_pvp_finish");
                        } else {
                            SoundManager.Instance.PlaySE ("019_e_pvp_countdown");
                        }
                    }
                    prevPvpCount = secs;
                }
            }
            // The finish and attack-result checks run whether or not the countdown branch was
            // taken.
            if (facade.session.isFinished) {
                RequestFinish();
            }
            if (facade.session.isRivalCity && facade.session.isAttackFinished) {
                Enter<AttackResultState>();
            }

            // Normal events are dispatched only outside a tutorial; during one, the level-up path
            // is tried only when the tutorial controller reports a pending event.
            if (!SingletonBehaviour<Tutorial.TutorialController>.Instance.processing) {
				DispatchEvent();
            }else{
                if (SingletonBehaviour<Tutorial.TutorialController>.Instance.HasEvent) TutorialEvent();
            }
        }

        /// <summary>
        /// 強化ボタン押下時の処理。
        /// </summary>
        private void OnUpgrade()
        {
            Enter<BuildingUpgradeState>();
        }
        
        /// <summary>
        /// レベルアップボタン押下時の処理。
        /// </summary>
        private void OnLevelUp()
        {
            Enter<BuildingLevelUpState>();
        }

        /// <summary>
        /// ビューモード切り替えボタン押下時の処理。
        /// </summary>
        private void OnView()
        {
            // XOR with true toggles the back-building view on and off.
            SingletonBehaviour<Grid.BackBuildingViewManager>.Instance.isActive ^= true;

            gameUI.viewModel.SetDirty();
            gameUI.viewModel.CloseMinorUI();
            // The view-mode flag and mission condition are recorded only when the view is turned
            // on, not when it is turned off.
            if(Session.current.missions!=null){
                if(SingletonBehaviour<Grid.BackBuildingViewManager>.Instance.isActive == true){
                    Session.current.SetFlgUseViewmode();
                   Session.current.missions.CheckCondition<Models.UseViewmodeCondition>(null, 1);
                }
            }
        }

        /// <summary>
        /// 終了処理をリクエストする。
        /// </summary>
        private void RequestFinish()
        {
            // Result screen precedence: pseudo sessions first, then team multiplayer, then the
            // normal result.
            if(facade.session.isPseudo) {
                manager.State<Main>().Enter<PseudoResultState>();
            } else if (facade.session.isTeamMulti) {
                manager.State<Main>().Enter<TeamFinishEffectState>();
            } else {
                manager.State<Main>().Enter<ResultState>();
            }
        }

        public override void OnBack()
        {
            var menu = GameUI.Instance.MenuButton;
            // Back first closes an open menu; only when the menu is closed does it fall through to
            // the base back behaviour.
            if (menu != null && menu.opened) {
                menu.OnMenu();                
            } else {
                base.OnBack();
            }
        }
    }
}
