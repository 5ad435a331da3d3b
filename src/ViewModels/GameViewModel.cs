/*
 * Supplies the main game screen with its display state, almost all computed on read from the
 * current session, the user model and several singletons. The constructor subscribes to session,
 * user and grid-input events. Session and user events mark the model dirty so bound views refresh,
 * and user events also reload the cached balance values. Grid selection, object processing and
 * larger scrolls close the people balloon. Dispose must be called to remove those subscriptions,
 * since the event sources otherwise keep this instance reachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;
using President.Models;
using President.Models.Defs;
using President.Models.Future;
using President.Grid;
using President.App;
using President.Networking;
using President.Views;
using Message;

namespace President.ViewModels
{
	public class GameViewModel : WalletViewModel
	{
		/// <summary>
		/// Scroll amount above which a scroll closes the people balloon; the float parameter is
		/// widened to double for the comparison, so smaller scrolls leave the balloon open.
		/// </summary>
		const double UnselectThreshold = 0.2f;
		PvPEventInfoViewModel m_pvpEvent;
		Session m_session;
		UserModel m_user;
		bool m_isFriendView;
		bool m_isMultiView;
		bool m_isRivalView;
		public bool? isFollowedVisiable;
		public string TempUserName;
		int m_coinOffset = 0;
		bool m_isMultiUpdating;
		BetViewModel m_bet;
		HuntingViewModel m_huntingContext = new HuntingViewModel();


		public GameViewModel(Session session, UserModel user, bool isFriend = false, bool isMulti = false, bool isRival = false)
			: base(user)
		{
			m_session = session;
			m_user = user;
			m_session.OnEvent += HandleSessionEvent;
			m_user.OnEvent += HandleEvent;
			OnShowPeople += () => { OnShowPeopleButton(); };
			m_isFriendView = isFriend;
			m_isMultiView = isMulti;
			m_isRivalView = isRival;
			// Replaces the field's default instance with one bound to this session and the shared
			// hunt handler.
			m_huntingContext = new HuntingViewModel(session, HuntEventHandler.Instance);

			// Any building or field selection, object processing or large enough scroll on the
			// grid closes the people balloon through CloseMinorUI.
			GridInput.Instance.OnSelectBuilding += HandleSelectBuilding;
			GridInput.Instance.OnSelectField += HandleSelectField;
			GridInput.Instance.OnProcessObject += HandleProcessObject;
			GridInput.Instance.OnProcessScroll += HandleProcessScroll;
		}

		public event Command OnBattle;
		public event Command OnMap;
		public event Command OnSetUp;
		public event Command OnSetUpLog;
		public event Command OnSetUpNews;
		public event Command OnSetUpHelp;
		public event Command OnSetUpHelpForTeamPvP;
		public event Command OnShowProgressForTeamPvP;
		public event Command OnAchievement;
		public event Command OnOpenPictureBook;
		public event Command OnOpenProfile;
		public event Command OnFinishResult;
		public event Command OnHome;
		public event Command OnShop;
		public event Command OnMission;
		public event Command OnItem;
		public event Command OnUpgrade;
		public event Command OnLevelUp;
		public event Command OnView;
		public event Command OnFriend;
		public event Command OnGoToRivalCity;
		public event Command OnPresent;
		public event Command OnFollow;
		public event Command OnUnfollow;
		public event Command OnStorage;
		public event Command OnShowPeople;
		public event Command OnExtendArea;
		public event Command OnEdit;
		public event Command OnEditCancel;
		public event Command OnEditSave;
		public event Command OnEditDeleteAll;
		public event Command OnEditDeleteMode;
		public event Command OnEditCopy;
		public event Command OnCamera;
		public event Command OnRanking;
		public event Command OnMail;

		void HandleSelectBuilding (Building b, bool enableAnimation)
		{
			if (b != null)
			{
				CloseMinorUI ();
			}
		}
		void HandleSelectField (global::Grid b)
		{
			if (b != null)
			{
				CloseMinorUI ();
			}
		}
		void HandleProcessObject ()
		{
			CloseMinorUI ();
		}
		void HandleProcessScroll (Vector2 p, float t)
		{
			if (t > UnselectThreshold)
			{
				CloseMinorUI ();
			}
		}

		/// <summary>
		/// Rival view needs the friend flag, so a rival view is never single; only a non-friend,
		/// non-multi view is.
		/// </summary>
		public bool isSingleView
		{
			get
			{
				return !isFriendView && !isMultiView;
			}
		}

		public bool isFriendView
		{
			get
			{
				return m_isFriendView;
			}
		}

		/// <summary>
		/// The rival flag only counts together with the friend flag: isRival true with isFriend
		/// false still yields false.
		/// </summary>
		public bool isRivalView {
			get
			{
				return m_isFriendView && m_isRivalView;
			}
		}

		public bool isOfficialCity {
			get {
				return m_session.isOfficialCity;
			}
		}

		/// <summary>
		/// A friend view always counts as having a visitor; otherwise the session must list at
		/// least one visitor.
		/// </summary>
		private bool isExistVisitor {
			get
			{
				if (isFriendView) {
					return true;
				}
				if (m_session.visitors != null && m_session.visitors.Count > 0) {
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// A team match where this user's team has only one member hides chat whatever else is
		/// true; otherwise any one of an open or unread message log, a visitor or the area's chat
		/// setting shows it.
		/// </summary>
		public bool requireChat
		{
			get
			{
				FriendMessageLogViewModel flogvm = FriendSocialManager.Instance.friendMessageLog.viewModel;
				if (this.isTeamMulti && m_session.GetTeam(m_user).users.Count == 1) {
					return false;
				}
				return (flogvm.isOpened || flogvm.unreadMessageCount > 0 || this.isExistVisitor || Session.current.areaSetting.useChat);
			}
		}
		public bool isMultiView
		{
			get
			{
				return m_isMultiView;
			}
		}


		public bool isView
		{
			get
			{
				return BackBuildingViewManager.Instance.isActive;
			}
		}

		public int goodCount
		{
			get
			{
				return m_user.good;
			}
		}

		/// <summary>
		/// An explicitly set isFollowedVisiable wins; otherwise the value comes from a friend login
		/// model, and any other login type reads as not followed.
		/// </summary>
		public bool isFollowed
		{
			get
			{
				if (isFollowedVisiable.HasValue) {
					return isFollowedVisiable.Value;
				}
				var currentLoginModel = Main.Instance.currentLoginModel as FriendLoginModel;
				if (currentLoginModel != null) {
					return currentLoginModel.isFollowed;
				}
				return false;
			}
		}

		public string userName
		{
			get
			{
				return TempUserName ?? (m_user.name);
			}
		}

		public bool isValidRateIcon {
			get {
				bool enable = SceneDef.Get("TUTORIAL_ATTACK_UNLOCK_INSTRUCTION").IsFinish(m_session.self);
				return (enable ||
								(m_session.isPseudo && m_session.isMulti) ||
								m_session.isFriendView);
			}
		}

		/// <summary>
		/// In the player's own city this goes through userName, so TempUserName can override it;
		/// elsewhere it is the session's self name.
		/// </summary>
		public string ownerName
		{
			get
			{
				return m_session.isMyCity ? userName : m_session.self.name;
			}
		}

		public bool isBillCompany
		{
			get
			{
				return (m_session.isMyCity ? m_user.company.id : m_session.self.company.id) == CompanyDef.Bill.id;
			}
		}

		public int ownerPeople
		{
			get
			{
				return m_session.self.population.currentPeople;
			}
		}

		public bool isOnlineSelf
		{
			get
			{
				return m_session.isOnlineSelf;
			}
		}

		public int level
		{
			get
			{
				return Session.current.self.level.value;
			}
		}

		/// <summary>
		/// Adds the visualization controller's offset to the model count so the number on screen
		/// can differ from the stored population.
		/// </summary>
		public int currentPeople
		{
			get { return m_user.population.currentPeople + PopulationVisualizationController.Instance.peopleOffset; }
		}

		/// <summary>
		/// Converts the display fraction to a truncated percentage, e.g. 0.756 becomes 75.
		/// </summary>
		public int currentSupportRate
		{
			get { return (int)(m_user.population.supportRateForDisplay * 100f); }
		}
		public int people
		{
			get { return (int)Mathf.Ceil((float)m_user.population.peopleCapacity); }
		}

		public int developmentPoint
		{
			get { return m_user.developmentPoint; }
		}

		/// <summary>
		/// The three diff properties below read the population change caused by the current grid
		/// manipulation; with no facade there is no diff to show and the sign defaults to plus.
		/// </summary>
		public bool showPopulationDiff
		{
			get {
				if (GridFacade.Instance == null) {
					return false;
				}
				return (GridFacade.Instance.GetPopulationDiffByManipulate () != 0);
			}
		}

		public bool isPlusPopulationDiff
		{
			get {
				if (GridFacade.Instance == null) {
					return true;
				}
				return (GridFacade.Instance.GetPopulationDiffByManipulate () > 0);
			}
		}

		public string populationDiff
		{
			get {
				if (GridFacade.Instance == null) {
					return string.Empty;
				}
				var diff = GridFacade.Instance.GetPopulationDiffByManipulate ();
				if (diff == 0) {
					return string.Empty;
				}
				// The format puts an explicit sign on nonzero values, e.g. 5 becomes "+5" and -3
				// becomes "-3"; zero was already returned as empty above.
				return string.Format("{0:+#;-#;0}", diff);
			}
		}

		public Color populationDiffColor
		{
			get
			{
				// A diff of zero or below is shown red, a positive one green.
				return (GridFacade.Instance.GetPopulationDiffByManipulate () <= 0) ? Color.red : Color.green;
			}
		}


		/// <summary>
		/// People needed between the current level's threshold and the next one; at the top level
		/// GetNextLevel gives null, the current level is used and this becomes 0.
		/// </summary>
		public int currentLevelRequire
		{
			get
			{
				return (nextLevelPeople - m_user.level.people);
			}
		}

		/// <summary>
		/// With a level threshold of 100, a next threshold of 250 and 180 people, progress is 80
		/// within the range 0 to 150; at the top level the range collapses to 0.
		/// </summary>
		public int currentLevelProgress
		{
			get
			{
				float progress = currentPeople - m_user.level.people;
				progress   = Mathf.Clamp(progress, 0, currentLevelRequire);
				return (int)progress;
			}
		}

		public int nextLevelPeople
		{
			get
			{
				LevelDef def = m_user.level.GetNextLevel() ?? m_user.level;
				return def.people;
			}
		}

		/// <summary>
		/// Clamped so that exceeding the next threshold shows 0 rather than a negative count.
		/// </summary>
		public int remainNextLevelPeople {
			get
			{
				return Mathf.Max( nextLevelPeople - currentPeople , 0 );
			}
		}

		public bool canUseStorage {
			get {
				return m_session.isPreparing;
			}
		}

		public bool isMultiPlay {
			get {
				return Session.current.isMulti;
			}
		}

		public bool isPseudo
		{
			get
			{
				return Session.current.isPseudo;
			}
		}

		/// <summary>
		/// Sends the good request for this user; on reply the local count goes up by one instead of
		/// being read from the reply.
		/// </summary>
		protected void OnGood()
		{
			Singleton<HttpManager>.I.Good(m_user.id, m => OnSetGood(m));
		}

		void OnSetGood(UpdateModel m)
		{
			m_user.good += 1;
			SetDirty();
		}

		/// <summary>
		/// A rival city whose attack preparation is over shows the end-battle label, otherwise the
		/// back-home label; both names end with the upper-cased language ID.
		/// </summary>
		public string homeSprite {
			get {
				if (Session.current.isRivalCity && Session.current.isPrepareAttackFinished) {
					return "CB_UI_Text_EndBattle01_A_" + GameUI.languageID.ToUpper();
				}
				return "CB_UI_Text_BackHome_A_" + GameUI.languageID.ToUpper();
			}
		}

		// 略奪時、回収可能な初期貯金の数
		public int collectableCoins {
			get {
				if (!Session.current.isRivalCity) {
					return 0;
				}
				return Singleton<AttackerController>.I.collectableCoins;
			}
		}

		public int totalDamageAmount {
			get {
				if (!Session.current.isRivalCity) {
					return 0;
				}
				return Singleton<AttackerController>.I.totalDamage;				
			}
		}

		public bool extendByCoin {
			get {
				return Session.current.areaSetting.extendByCoin;
			}
		}

		public bool isTeamMulti {
			get {
				return Session.current.isTeamMulti;
			}
		}

		/// <summary>
		/// True once the time since the area started is longer than its progress duration.
		/// </summary>
		public bool hasProgress {
			get {
				var setting = Session.current.areaSetting;
				var period = SingletonBehaviour<TimeProvider>.Instance.GetTime() - setting.startAt;
				return period > setting.progressDuration;
			}
		}
		
		public bool isBet {
			get {
				return Session.current.isBet;
			}
		}

		/// <summary>
		/// Each team's population is read from its first user only; a team with no users would fail
		/// on the index.
		/// </summary>
		public IEnumerable<int> teamPopulations {
			get {
				return Session.current.teams.Select (t => TeamModel.GetCurrentPeople (t.users [0]));
			}
		}
		/// <summary>
		/// Uses allTeams rather than teams, and ElementAtOrDefault passes null to GetFlagCount for
		/// a team with no users.
		/// </summary>
		public IEnumerable<int> teamFlagCounts {
			get {
				return Session.current.allTeams.Select (t => TeamModel.GetFlagCount (t.users.ElementAtOrDefault (0)));
			}
		}
		public IEnumerable<bool> teamFlagCountOverThreshould {
			get {
				// Counts of 8 or more are over the threshold.
				return teamFlagCounts.Select (c => c > 7);
			}
		}
		/// <summary>
		/// Enumerable.Repeat yields the same ViewModel instance c times per team, and since the
		/// query is lazy, a fresh instance is made each time it is enumerated.
		/// </summary>
		public IEnumerable<IEnumerable<ViewModel>> teamFlags {
			get {
				return teamFlagCounts.Select (c => Enumerable.Repeat (new ViewModel (), c));
			}
		}
		public int totalTeamPopulation {
			get {
				return teamPopulations.Sum ();
			}
		}

		public bool showPeopleBalloon
		{
			get;
			set;
		}

		/// <summary>
		/// Pictures are enabled by a current event that allows them or by any finished capture,
		/// while noticePicture below only considers events.
		/// </summary>
		public bool enablePicture
		{
			get
			{
				return Session.current.events.GetCurrentEvents().Where(x => x.enablePicture).Any()
						|| (Session.current.sourceLoginModel.finishedCaptures != null && Session.current.sourceLoginModel.finishedCaptures.Any());
			}
		}

		public bool enableLayout
		{
			get
			{
				return VersionContext.IsCompatibleWith(107) && m_user.layout.isShowLayoutMenu;
			}
		}

		public bool noticePicture
		{
			get
			{
				return Session.current.events.GetCurrentEvents().Where(x => x.enablePicture).Any();
			}
		}

		public Vector3 noticePicturePosition
		{
			get {
				// The notice shifts to the right when the log button is shown.
				return haveLog ? new Vector3 (-57, -144, 0) : new Vector3 (-130, -144, 0);
			}
		}
		public bool isAttackPreparing {
			get {
				if (!Session.current.isRivalCity) {
					return false;
				}
				return !Session.current.isPrepareAttackFinished;
			}
		}
		/// <summary>
		/// While preparing, counts down to the end of preparation, otherwise to the end of the
		/// attack; seconds are truncated, so 90.7 seconds shows 90, and zero or less gives an empty
		/// string.
		/// </summary>
		public string attackTimeRemainings {
			get {
				if (!Session.current.isRivalCity) {
					return string.Empty;
				}
				TimeSpan ts = isAttackPreparing ?
					(Session.current.prepareAttackEndAt - TimeProvider.time) :
						(Session.current.attackEndAt - TimeProvider.time);
				int seconds = (int)ts.TotalSeconds;
				if (seconds <= 0) {
					return string.Empty;
				}
				return string.Format(GameString.GetString (Common_msg.PVP_TIMESPAN_FORMAT_4), seconds);
			}
		}
		public string attackTimeText {
			get {
				return isAttackPreparing ? 
					GameString.GetString (Common_msg.ATTACK_STARTS_IN) : 
					GameString.GetString (Common_msg.ATTACK_ENDS_IN);
			}
		}
		public string prepareTimeRemainings
		{
			get
			{
				// The preparation window ends a fixed PrepareCalculator.Duration after the area
				// start.
				var endTime = m_session.areaSetting.startAt + PrepareCalculator.Duration;
				var remain = endTime - TimeProvider.time;
				return TimeFormatter.FormatTimeSpanForGameUI(remain);
			}
		}
		/// <summary>
		/// Only single-play logins carry a shield; less than one whole second left truncates to 0
		/// and counts as no shield.
		/// </summary>
		public TimeSpan? defenseShieldTime
		{
			get
			{
				var singleModel = Session.current.sourceLoginModel as SingleLoginModel;
				if (singleModel == null) {
					return null;
				}
				var t = singleModel.shield.expireAt - TimeProvider.time;
				if ((int)t.TotalSeconds <= 0) {
					return null;
				}
				return t;
			}
		}
		public bool hasShield {
			get {
				return defenseShieldTime != null;
			}
		}
		public bool hasMail
		{
			get {
				var singleModel = Session.current.sourceLoginModel as SingleLoginModel;
				if (singleModel == null) {
					return false;
				}
				return singleModel.hasMail;
			}
		}
		/// <summary>
		/// Requires the configured shield level and rules out multi and pseudo sessions.
		/// </summary>
		public bool canUseShield
		{
			get
			{
				if (Session.current.user != null) {
					return Session.current.user.level.GetValue() >= ConstantsDef.Instance.shieldLevel.levelID && !Session.current.isMulti && !Session.current.isPseudo;				
				}

				return false;
			}
		}

		public bool selectedCanProduceItem
		{
			get
			{
				// Reads the building last selected on the grid, which may have been selected
				// earlier than the current frame.
				if (Session.current.user != null && GridInput.Instance.lastSelectedBuilding != null && GridInput.Instance.lastSelectedBuilding.model != null) {
					IBuildingModel model = GridInput.Instance.lastSelectedBuilding.model;
					return model.CanProduceItem();
				}
				return false;
			}
		}

		public string defenseShieldRemainings {
			get {
				var shield = defenseShieldTime;
				return shield != null ?
					TimeFormatter.FormatTimeSpanForGameUI(shield.Value) :
				GameString.GetString (Common_msg.SHIELD_NONE);
			}
		}
		
		public string timeRemainings {
			get {
				if (Session.current.areaSetting == null) {
					return string.Empty;
				}
				var remain = Session.current.areaSetting.endAt - TimeProvider.time; 
				return TimeFormatter.FormatTimeSpanForGameUI(remain);
			}
		}

		public string rank {
			get { return string.Format("{0}", Session.current.self.rank); }
		}

		public SpriteRepresentation rateImage {
			get {
				if (Session.current.self.rating == null)
				{
					return null;
				}
				return SpriteRepresentation.Rate(Session.current.self.rating.def.fileName);
			}
		}

		public SpriteRepresentation rateImageLarge
		{
			get {
				if (Session.current.self.rating == null)
				{
					return null;
				}
				return SpriteRepresentation.Rate(Session.current.self.rating.def.fileNameBig);
			}
		}
		
		public string rateName {
			get {
				if (Session.current.self.rating == null)
				{
					return string.Empty;
				}
				return Session.current.self.rating.def.name + Session.current.self.rating.def.className;
			}
		}
		
		/// <summary>
		/// Position within the current rating band: with downPoint 100, upPoint 200 and point 150,
		/// this gives 0.5, matching rateMaxProd of 1.
		/// </summary>
		public float rateCurProd 
		{ 
			get
			{
				if (Session.current.self.rating == null)
				{
					return 0;
				}
				var upDown = Session.current.self.rating.def.upPoint - Session.current.self.rating.def.downPoint;
				var curDown = Session.current.self.rating.point - Session.current.self.rating.def.downPoint;
				return (float)curDown / (float)upDown;
			}
		}
		
		public float rateMaxProd {
			get { return 1f; }
		}
		
		public string rateCurrentPoint {
			get
			{
				if (Session.current.self.rating == null)
				{
					return string.Empty;
				}
				return Session.current.self.rating.point.ToString();
			}

		}
		
		public string rateNextPoint {
			get
			{
				if (Session.current.self.rating == null)
				{
					return string.Empty;
				}
				return Session.current.self.rating.def.upPoint.ToString();
			}
		}

		public bool enableCameraButton {
			get
			{
				return (m_session.shareScreenShotModel != null && m_session.shareScreenShotModel.enable && !Main.Instance.playerPrefsModel.hideShareCamera);
			}
		}

		public string currentSupportIcon {
			get {
				// A people rate of 0.5 or more shows the happy icon, anything below it the sad
				// one.
				return m_user.population.peopleRate >= 0.5f ? "CB_UI_Sign_Happines01_A_001" : "CB_UI_Sign_Sad01_A_001";
			}
		}

		public int storageNewCount
		{
			get { return Main.Instance.playerPrefsModel.newStorageItems.Count(); }
		}

		/// <summary>
		/// Counts buyable store items for the badge: store-category defs that are on sale, not in
		/// an ignored group, not blocked by the store limit and unlocked at the user's level are
		/// grouped by building group, and the first def per group is asked for its buyable number.
		/// </summary>
		public int currentShopItemCount
		{
			get
			{
				var constants = ConstantsDef.Instance;
				var userValue = m_user.level.GetValue();
				var limit = GridFacade.Instance.session.storeLimit;
				return Def<StoreBuildingDef>.GetAll()
					.Where(s => s.category.group.type == CategoryType.STORE)
						.Where(s => s.isInBuyingPeriod)
						.Where(s => !constants.ignoreBadgeCategoryGroupIdSet.Contains(s.category.group.id))
						.Where(s => !limit.isBlocked(s))
						.Where(s => s.requiredLevel.GetValue() <= userValue)
						.GroupBy(s => s.building.GetGroup())
						.Select(s => m_user.GetBuyableNum(s.FirstOrDefault().building, Session.current))
						.Where(x => x != Int32.MaxValue)
						.Sum();
			}
		}


		/// <summary>
		/// A user with an empty name or no missions shows no missions; newMissionCheckedCount below
		/// uses the same guard.
		/// </summary>
		public int currentMissionCount
		{
			get
			{
				if (string.IsNullOrEmpty(m_user.name) || m_user.missions == null) {
					return 0;
				}

				return m_user.missions.GetVisibleMissionCount();
			}
		}

		public int newMissionCheckedCount
		{
			get
			{
				if (string.IsNullOrEmpty(m_user.name) || m_user.missions == null) {
					return 0;
				}
				return m_user.missions.GetNewMissionCheckedCount();
			}
		}
		
		public bool havePresent
		{
			get
			{
				return (m_user.notice > 0 && !isMultiView);
			}
		}

		/// <summary>
		/// 1 while some notices are still unchecked, 0 once the checked count has caught up.
		/// </summary>
		public int presentUpdate
		{
			get
			{
				return m_user.checkedNotice >= m_user.notice ? 0 : 1;
			}
		}
		
		public bool haveLog
		{
			get
			{
				return (m_user.citylog > 0 && !isMultiView);
			}
		}

		public int logCount
		{
			get
			{
				return m_user.citylog;
			}
		}

		/// <summary>
		/// Created on first read and reused afterwards.
		/// </summary>
		public PvPEventInfoViewModel pvpEventInfo {
			get {
				return m_pvpEvent ?? (m_pvpEvent = new PvPEventInfoViewModel (this.m_session, this.m_user));
			}
		}

		public HuntingViewModel huntingContext {
			get {
				return m_huntingContext;
			}
		}

		/// <summary>
		/// Setting the offset marks the model dirty so offsetCoin, the inherited coin plus this
		/// offset, is redrawn.
		/// </summary>
		public int coinOffset {
			get {
				return m_coinOffset;
			}
			set {
				m_coinOffset = value;
				this.SetDirty ();
			}
		}

		public int offsetCoin {
			get {
				return this.coin + m_coinOffset;
			}
		}

		/// <summary>
		/// Any rate other than exactly 1 counts as a changed move price.
		/// </summary>
		public bool isMovePriceChange
		{
			get
			{
				return m_session.abilities.GetMovePriceChangeRate(m_user) != 1;
			}
		}

		/// <summary>
		/// The four atom counts and sprites read indexes 0 to 3 of atomicItems, so that list needs
		/// at least four entries.
		/// </summary>
		public int atom1
		{
			get {
				return m_user.items.GetCount(President.Models.Defs.ConstantsDef.Instance.atomicItems[0]);
			}
		}
		public int atom2
		{
			get {
				return m_user.items.GetCount(President.Models.Defs.ConstantsDef.Instance.atomicItems[1]);
			}
		}
		public int atom3
		{
			get {
				return m_user.items.GetCount(President.Models.Defs.ConstantsDef.Instance.atomicItems[2]);
			}
		}
		public int atom4
		{
			get {
				return m_user.items.GetCount(President.Models.Defs.ConstantsDef.Instance.atomicItems[3]);
			}
		}

		public SpriteRepresentation atomSprite1
		{
			get {
				return President.Models.Defs.ConstantsDef.Instance.atomicItems[0].icon;
			}
		}
		public SpriteRepresentation atomSprite2
		{
			get {
				return President.Models.Defs.ConstantsDef.Instance.atomicItems[1].icon;
			}
		}
		public SpriteRepresentation atomSprite3
		{
			get {
				return President.Models.Defs.ConstantsDef.Instance.atomicItems[2].icon;
			}
		}
		public SpriteRepresentation atomSprite4
		{
			get {
				return President.Models.Defs.ConstantsDef.Instance.atomicItems[3].icon;
			}
		}

		/// <summary>
		/// The four balance values are a snapshot taken by ReloadBalanceInfo; they stay 0 until the
		/// first user event or explicit reload.
		/// </summary>
		public float balancePopulation
		{
			get;
			private set;
		}

		public float balanceBusiness
		{
			get;
			private set;
		}

		public float balanceEnvironment
		{
			get;
			private set;
		}

		public float balanceMax
		{
			get;
			private set;
		}

		public void ReloadBalanceInfo()
		{
			BalanceValue balance = m_user.population.balance;
			balancePopulation = balance.population;
			balanceBusiness = balance.business;
			balanceEnvironment = balance.environment;
			balanceMax = balance.max;
			SetDirty();
		}

		public bool hasNextAreaGrowing
		{
			get {
				var next = Session.current.GetNextGrowing(m_user, true);
				return next != null;
			}
		}

		/// <summary>
		/// Shows the people count of the next growing step followed by the localized people suffix,
		/// or empty when there is none.
		/// </summary>
		public string nextAreaGrowing
		{
			get {
				var next = Session.current.GetNextGrowing(m_user, true);
				if (next != null)
				{
					return next.people.ToString() + GameString.GetString(Common_msg.PEOPLE);
				}
				return string.Empty;
			}
		}

		public bool isShopButtonImage {
			get {
				return Session.current.showEventShop;
			}
		}

		/// <summary>
		/// The build badge is hidden only in a session that is both multi and pseudo.
		/// </summary>
		public bool showBuildBadge {
			get {
				if (Session.current.isMulti && Session.current.isPseudo) {
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// The three shop getters use the same filter and so pick the same event: the first current
		/// shop event that shows the event shop and has at least one image, so one of its two
		/// images can still be null.
		/// </summary>
		public SpriteRepresentation shopFrontImage {
			get {
				var currentEvent = Session.current.events.GetCurrentEvents().OfType<ShopEventModel>()
					.FirstOrDefault(e => (e.showEventShop && (e.frontImage != null || e.backImage != null)));
				return currentEvent == null ? null : currentEvent.frontImage;
			}
		}

		public SpriteRepresentation shopBackImage {
			get {
				var currentEvent = Session.current.events.GetCurrentEvents().OfType<ShopEventModel>()
					.FirstOrDefault(e => (e.showEventShop && (e.frontImage != null || e.backImage != null)));
				return currentEvent == null ? null : currentEvent.backImage;
			}
		}

		/// <summary>
		/// No matching event gives TimeSpan.MaxValue; otherwise the remaining time runs 5 seconds
		/// past the event's end.
		/// </summary>
		public TimeSpan shopEventTime {
			get {
				var currentEvent = Session.current.events.GetCurrentEvents().OfType<ShopEventModel>()
					.FirstOrDefault(e => (e.showEventShop && (e.frontImage != null || e.backImage != null)));
				if (currentEvent == null) {
					return TimeSpan.MaxValue;
				}
				return currentEvent.endAt - TimeProvider.time + new TimeSpan(0, 0, 5);
			}
		}

		/// <summary>
		/// The battle button image is only used outside a running or finished battle and when the
		/// session has a multi option.
		/// </summary>
		public bool isBattleButtonImage {
			get {
				if (this.isBattleTime || this.isBattleEnd) {
					return false;
				}
				if (Session.current.multi == null || Session.current.multi.option == null) {
					return false;
				}
				return true;
			}
		}

		public SpriteRepresentation battleButtonImage {
			get {
				if (!this.isBattleButtonImage) {
					return null;
				}
				if (Session.current.multi.option.startAt <= TimeProvider.time) {
					return Session.current.multi.option.buttonImage;
				}
				return null;
			}
		}

		/// <summary>
		/// A battle is running while the multi status is PLAYING and its end is still after the
		/// multi's own current time, not TimeProvider's; isBattleEnd covers the PLAYING case once
		/// that end is reached, so the two never hold together.
		/// </summary>
		public bool isBattleTime {
			get {				
				if (Session.current.multi == null) {
					return false;
				}
				if (Session.current.multi.type != TournamentStatusType.PLAYING) {
					return false;
				}
				if (Session.current.multi.endAt > Session.current.multi.GetCurrentTime()) {
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Outside a running battle this is zero.
		/// </summary>
		public TimeSpan battleTime
		{
			get
			{
				if(!this.isBattleTime)
				{
					return TimeSpan.Zero;
				}
				return President.Models.Session.current.multi.endAt - President.Models.Session.current.multi.GetCurrentTime();
			}
		}

		/// <summary>
		/// MaxValue while a status refresh is in flight or when there is no option; after the
		/// option starts it counts to the option's end plus 5 seconds, before that to its start.
		/// </summary>
		public TimeSpan battleEventTime {
			get {
				if (!this.isBattleButtonImage) {
					return TimeSpan.MaxValue;
				}
				if (m_isMultiUpdating) {
					return TimeSpan.MaxValue;
				}
				if (Session.current.multi.option.startAt <= TimeProvider.time) {
					return Session.current.multi.option.endAt - TimeProvider.time + new TimeSpan(0, 0, 5);
				}
				return Session.current.multi.option.startAt - TimeProvider.time;
			}
		}

		/// <summary>
		/// Needs a non-null multi option. While the option has not ended it only refreshes the
		/// view; after that it sets m_isMultiUpdating, fetches a new status, replaces
		/// Session.current.multi and clears the flag in the callback.
		/// </summary>
		public void UpdateMultiState ()
		{
			if (Session.current.multi.option.endAt > TimeProvider.time) {
				this.SetDirty ();
				return;
			}
			m_isMultiUpdating = true;
			Singleton<HttpManager>.I.GetMultiStatus (s => {
				Session.current.multi = s;
				m_isMultiUpdating = false;
				SetDirty ();
			});
		}

		public bool isBattleEnd
		{
			get
			{
				if (Session.current.multi == null) {
					return false;
				}
				if (Session.current.multi.type == TournamentStatusType.PLAYING && Session.current.multi.endAt <= Session.current.multi.GetCurrentTime()) {
					return true;
				}
				return false;
			}
		}

		public bool isDeleteMode {
			get {
				return GridFacade.Instance.isStorageMode;
			}
		}

		/// <summary>
		/// Unhooks every handler the constructor added; the session and user handlers only when
		/// those references exist.
		/// </summary>
		public override void Dispose()
		{
			if (m_session != null)
			{
				m_session.OnEvent -= HandleSessionEvent;
			}
			if (m_user != null) {
				m_user.OnEvent -= HandleEvent;
			}
			GridInput.Instance.OnSelectBuilding -= HandleSelectBuilding;
			GridInput.Instance.OnSelectField -= HandleSelectField;
			GridInput.Instance.OnProcessObject -= HandleProcessObject;
			GridInput.Instance.OnProcessScroll -= HandleProcessScroll;
		}
		
		void HandleSessionEvent(Session.Event evt)
		{
			SetDirty();
		}
		
		/// <summary>
		/// Each user event refreshes the cached balance values before redrawing.
		/// </summary>
		void HandleEvent(UserModel.Event evt)
		{
			ReloadBalanceInfo();
			SetDirty();
		}

		/// <summary>
		/// Toggles the balloon, and opening it closes the menu button.
		/// </summary>
		protected void OnShowPeopleButton()
		{
			showPeopleBalloon = !showPeopleBalloon;
			if (showPeopleBalloon) {
				GameUI.Instance.MenuButton.opened = false;
			}
			SetDirty();
		}

		/// <summary>
		/// Marks the model dirty only when the balloon was actually open, so frequent grid input
		/// does not cause needless refreshes.
		/// </summary>
		public void CloseMinorUI()
		{
			if (showPeopleBalloon) {
				showPeopleBalloon = false;
				SetDirty();
			}
		}

		/// <summary>
		/// Replacing the bet view model marks the model dirty so views bound to it refresh.
		/// </summary>
		public BetViewModel bet
		{
			get {
				return m_bet;
			}
			set {
				m_bet = value;
				SetDirty ();
			}
		}		
	}
}
