using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models.Apis;
using President.Models.Defs;
using President.Models.Future;
using President.Networking;
using President.Tutorial;

namespace President.Models
{
	/// <summary>
	/// The loaded city of one login: its users, buildings, areas and the other collections, the
	/// executor stack that runs the players' actions, and the flags the states read. The last
	/// session initialized is Session.current.
	/// </summary>
	public class Session : ILockable, IDisposable
	{
		public class Event
		{
			public Event(EventType type, object param = null)
			{
				this.type = type;
				this.param = param;
			}

			public EventType type { get; private set; }
			public object param { get; private set; }

			public override string ToString()
			{
				return string.Format("{0}, {1}", type, param);
			}
		}

		public enum EventType
		{
			START_EVENT_PANEL,
			EFFECT_EVENT_PANEL,
		}

		static Logger s_logger = new Logger("ingame.session");
		static string s_sleepSessionHash;

		public static Session current { get; private set; }

		/// <summary>
		/// True when a session with a user exists. A bet's user is its viewer (BetMultiLoginModel), who
		/// has no company, so a bet's session counts as none.
		/// </summary>
		public static bool userNotNull()
		{
			return current != null && current.user != null && !current.isBet;
		}

		readonly LoginModel m_login;
		readonly Users m_users = new Users();
		readonly Stack<UserModel> m_pushedUsers = new Stack<UserModel>();
		readonly List<Executor<UserModel>> m_executors = new List<Executor<UserModel>>();
		readonly Locker m_locker = new Locker().SetLabel("session");
		readonly string m_sessionHash = HashGenerator.defaultGenerator.Generate();
		readonly DateTime m_startedAt;

		Buildings m_buildings;
		Missions m_missions;
		AreaAbilities m_abilities;
		Buyouts m_buyouts;
		Teams m_teams;
		List<InviolableArea> m_inviolableAreas;
		List<HappeningReservedModel> m_reservedHappenings;
		List<EventPanel> m_eventPanels;
		AreaSettingModel m_areaSetting;
		HuntingModel m_hunt;
		HuntingModel m_reservedHunt;
		SurpriseModel m_surprise;
		ActionDispatcher m_dispatcher;
		readonly SessionCalculator m_calculator;
		int m_actionCount;
		int m_pvpCount;
		bool m_finished;
		bool m_disposed;

		public event Action<Event> OnEvent = delegate { };

		public Session(LoginModel login)
		{
			m_login = login;
			m_startedAt = TimeProvider.time;
			m_calculator = new SessionCalculator(m_locker);

			m_buildings = login.buildings ?? new Buildings();
			m_missions = login.missions;
			m_abilities = login.areaAbilities ?? new AreaAbilities();
			m_buyouts = login.buyouts ?? new Buyouts();
			m_teams = login.teams ?? new Teams();
			m_inviolableAreas = login.inviolableAreas ?? new List<InviolableArea>();
			m_reservedHappenings = login.reservedHappening ?? new List<HappeningReservedModel>();
			m_areaSetting = login.areaSetting ?? new AreaSettingModel();
			m_eventPanels = login.eventPanel != null ? login.eventPanel.eventPanels : new List<EventPanel>();
			m_reservedHunt = login.hunt;
			m_surprise = login.surprise;
			lockUIs = login.lockUIs;
			var single = login as SingleLoginModel;
			shareScreenShotModel = single != null ? single.shareRewardModel : null;
			visitors = new List<Visitor>();
			social = new FriendSocialModel();
			trackers = new List<ITracker>();

			foreach (var user in new[] { login.self, login.user }.Concat(login.otherUsers ?? new List<UserModel>()))
			{
				if (user != null && m_users.Get(user.id) == null)
				{
					m_users.Add(user);
				}
			}
		}

		/// <summary>
		/// Makes this the current session, binds every user to it, applies the login's pending
		/// reservations and starts the executor that suits the login.
		/// </summary>
		public void Initialize()
		{
			current = this;
			VersionContext.SetCompatibleVersion(m_login.compatibleVersion);

			m_buildings.ApplyInsufficients(m_login.insufficients);
			m_buildings.UpdateResources();

			foreach (var user in m_users.ToList())
			{
				if (user == self || user == m_login.user)
				{
					user.Initialize(this);
				}
				else
				{
					user.InitializeAsOther(this);
				}
			}

			if (isMyCity && user != null)
			{
				trackers.Add(new DeckTracker(user));
			}

			foreach (var reservation in m_login.reservations)
			{
				AcquireReservation(reservation);
			}

			m_dispatcher = isMulti ? new WeakActionDispatcher(this, m_login.version) : new ActionDispatcher(this, m_login.version);
			Push(CreateExecutor());

			// Attackers act on their own in matches and attacks.
			if ((isMulti || isRivalCity) && user != null)
			{
				m_calculator.Add(new AttackerAttackCalculator(), user);
				m_calculator.Add(new AttackerChangePathCalculator(), user);
				m_calculator.Add(new AttackerChangeTargetCalculator(), user);
			}
		}

		Executor<UserModel> CreateExecutor()
		{
			// Replays and staged plays get their actions from a runner, not from a server.
			if (isPseudo || m_login is ReplayLoginModel || m_login is BetMultiLoginModel)
			{
				return new PseudoExecutor(this);
			}
			if (isMulti)
			{
				return new MultiPlayExecutor(this);
			}
			if (isRivalCity)
			{
				return new AttackActionExecutor(this);
			}
			// A visitor plays in the friend's social room (chat, greetings, the friend's timers).
			if (isFriendView)
			{
				return new SocialActionExecutor(this);
			}
			return new SinglePlayExecutor(this);
		}

		#region Users

		/// <summary>
		/// The logged-in player, or the user pushed last with PushUser.
		/// </summary>
		public UserModel user
		{
			get { return m_pushedUsers.Count > 0 ? m_pushedUsers.Peek() : m_login.user; }
		}

		/// <summary>
		/// The owner of the city.
		/// </summary>
		public UserModel self
		{
			get { return m_login.self; }
		}

		public IEnumerable<UserModel> allUsers
		{
			get { return m_users; }
		}

		public UserModel RetrieveUser(int id)
		{
			foreach (var pushed in m_pushedUsers)
			{
				if (pushed.id == id) return pushed;
			}
			return m_users.Get(id);
		}

		public UserModel SearchUserModelFromId(int id)
		{
			return RetrieveUser(id);
		}

		/// <summary>
		/// Lets the given user act as the session user until PopUser.
		/// </summary>
		public void PushUser(UserModel user)
		{
			m_pushedUsers.Push(user);
		}

		public void PopUser()
		{
			if (m_pushedUsers.Count > 0)
			{
				m_pushedUsers.Pop();
			}
		}

		public Teams teams
		{
			get { return m_teams; }
		}

		/// <summary>
		/// The teams of the match, and a team of one for every user who is in none.
		/// </summary>
		public IEnumerable<TeamModel> allTeams
		{
			get
			{
				foreach (var team in m_teams)
				{
					yield return team;
				}
				foreach (var u in m_users.Where(x => m_teams.Get(x) == null))
				{
					var team = new TeamModel(new TeamModel.HasTeamId(u.id));
					team.AddUser(u);
					yield return team;
				}
			}
		}

		public TeamModel GetTeam(UserModel user)
		{
			return m_teams.Get(user);
		}

		/// <summary>
		/// The teams the user is not in.
		/// </summary>
		public IEnumerable<TeamModel> GetOppositeTeams(UserModel user)
		{
			var own = GetTeam(user);
			return m_teams.Where(x => x != own);
		}

		public IEnumerable<TeamModel> GetOppositeTeams(Users.Ref user)
		{
			return GetOppositeTeams(RetrieveUser(user.id));
		}

		/// <summary>
		/// The place of the user's team among the teams, from 0; -1 for a user in no team.
		/// </summary>
		public int GetTeamNumber(UserModel user)
		{
			var team = GetTeam(user);
			return team == null ? -1 : m_teams.ToList().IndexOf(team);
		}

		/// <summary>
		/// The users of the team with the given id.
		/// </summary>
		public IEnumerable<UserModel> TeamUsers(int teamId)
		{
			var team = m_teams.Get(new TeamModel.HasTeamId(teamId));
			if (team == null)
			{
				return Enumerable.Empty<UserModel>();
			}
			return team.users.Select(x => RetrieveUser(x.id)).Where(x => x != null).ToList();
		}

		/// <summary>
		/// The areas of the users with their people now, for the end-of-match report.
		/// </summary>
		public List<AreaModel> resultUsers
		{
			get
			{
				var result = new List<AreaModel>();
				foreach (var u in m_users)
				{
					if (u.area == null) continue;
					u.OnPost();
					result.Add(u.area);
				}
				return result;
			}
		}

		#endregion

		#region Collections

		public LoginModel sourceLoginModel
		{
			get { return m_login; }
		}

		public Buildings buildings
		{
			get { return m_buildings; }
		}

		public Attackers attackers
		{
			get { return m_login.attackers; }
		}

		public Missions missions
		{
			get { return m_missions; }
		}

		public Happenings happenings
		{
			get { return m_login.happenings; }
		}

		public List<HappeningReservedModel> reservedHappenings
		{
			get { return m_reservedHappenings; }
		}

		public Areas areas
		{
			get { return m_login.areas; }
		}

		public AreaAbilities abilities
		{
			get { return m_abilities; }
		}

		public Buyouts buyouts
		{
			get { return m_buyouts; }
		}

		public Minings minings
		{
			get { return m_login.minings; }
		}

		public Fishings fishings
		{
			get { return m_login.fishings; }
		}

		public Events events
		{
			get { return m_login.events; }
		}

		public List<Def<SceneDef>.Ref> scenes
		{
			get { return m_login.scenes; }
		}

		public int notice
		{
			get { return m_login.notice; }
		}

		public Instructions instructions
		{
			get { return m_login.instructions; }
		}

		public AreaSettingModel areaSetting
		{
			get { return m_areaSetting; }
		}

		public List<InviolableArea> inviolableAreas
		{
			get { return m_inviolableAreas; }
		}

		/// <summary>
		/// The inviolable area the user owns; null when there is none.
		/// </summary>
		public InviolableArea GetInviolableArea(UserModel user)
		{
			return m_inviolableAreas.FirstOrDefault(x => x.userId == user.id);
		}

		public List<ChatMessage> chatMessages
		{
			get { return m_login.chatMessages; }
		}

		public DisableFb disableFb
		{
			get { return m_login.disableFb; }
		}

		public StoreLimitModel storeLimit
		{
			get
			{
				var playing = m_login as PlayingLoginModel;
				return playing != null ? playing.storeLimit : null;
			}
		}

		/// <summary>
		/// What sharing a picture of the city gives; the login brings it and a share replaces it.
		/// </summary>
		public ShareScreenShotModel shareScreenShotModel { get; set; }

		public int totalPlayDayCount
		{
			get
			{
				var single = m_login as SingleLoginModel;
				return single != null ? single.totalPlayDayCount : 0;
			}
		}

		public BetInfo betInfo
		{
			get
			{
				var bet = m_login as BetMultiLoginModel;
				return bet != null ? bet.betInfo : null;
			}
		}

		public int multiAreaId
		{
			get
			{
				var multiLogin = m_login as MultiLoginModel;
				return multiLogin != null ? multiLogin.multiAreaId : 0;
			}
		}

		public string teamPvPHelpPath
		{
			get
			{
				var multiLogin = m_login as MultiLoginModel;
				return multiLogin != null ? multiLogin.helpPath : null;
			}
		}

		public int userAttackId
		{
			get
			{
				var rival = m_login as RivalCityLoginModel;
				return rival != null ? rival.userAttackId : 0;
			}
		}

		/// <summary>
		/// The end of the planning phase of an attack on a rival city.
		/// </summary>
		public DateTime prepareAttackEndAt
		{
			get
			{
				var rival = m_login as RivalCityLoginModel;
				return rival != null ? m_startedAt + rival.prepareDuration : DateTimeUtil.Never;
			}
		}

		/// <summary>
		/// The end of an attack on a rival city.
		/// </summary>
		public DateTime attackEndAt
		{
			get
			{
				var rival = m_login as RivalCityLoginModel;
				return rival != null ? prepareAttackEndAt + rival.attackTimeDuration : DateTimeUtil.Never;
			}
		}

		/// <summary>
		/// A running shop event opens the event shop.
		/// </summary>
		public bool showEventShop
		{
			get { return events != null && events.GetCurrentEvents().OfType<ShopEventModel>().Any(x => x.showEventShop); }
		}

		/// <summary>
		/// The store category groups the running shop events show.
		/// </summary>
		public List<int> showEnvetCategory
		{
			get
			{
				if (events == null) return new List<int>();
				return events.GetCurrentEvents().OfType<ShopEventModel>().Where(x => x.showEventCategory != null)
					.SelectMany(x => x.showEventCategory).Distinct().ToList();
			}
		}

		public DateTime lastProgressAt
		{
			get { return m_login.lastProgressAt; }
		}

		public List<GameUIElement.Behaviour> lockUIs { get; set; }

		public List<ITracker> trackers { get; private set; }

		/// <summary>
		/// The avatars of the other players visiting this city.
		/// </summary>
		public List<Visitor> visitors { get; private set; }

		/// <summary>
		/// The avatar of the session user while visiting.
		/// </summary>
		public Visitor myVisitor { get; private set; }

		public MultiPlayStatusModel multi { get; set; }

		public FriendSocialModel social { get; private set; }

		public string cityRegion
		{
			get { return self != null ? self.region : null; }
		}

		#endregion

		#region Flags

		public bool isMulti
		{
			get { return m_login.isMulti; }
		}

		public bool isTeamMulti
		{
			get { return isMulti && m_areaSetting.teamBattle; }
		}

		public bool isPseudo
		{
			get { return m_login.isPseudo; }
		}

		public bool isBet
		{
			get { return m_login is BetMultiLoginModel; }
		}

		public bool isRivalCity
		{
			get { return m_login is RivalCityLoginModel; }
		}

		public bool isFriendView
		{
			get { return m_login is FriendLoginModel; }
		}

		public bool isOfficialCity
		{
			get { return m_login is OfficialCityLoginModel; }
		}

		/// <summary>
		/// The player's own city, single play or multiplayer: the session user owns it.
		/// </summary>
		public bool isMyCity
		{
			get { return !isRivalCity && !isFriendView && !isOfficialCity; }
		}

		public bool isMyCityAndSinglePlay
		{
			get { return isMyCity && !isMulti; }
		}

		/// <summary>
		/// The player's own city in single play, where friends may drop in.
		/// </summary>
		public bool isOnlineSelf
		{
			get { return isMyCityAndSinglePlay && !isPseudo; }
		}

		/// <summary>
		/// In multiplayer, before the planning time is over.
		/// </summary>
		public bool isPreparing
		{
			get { return isMulti && TimeProvider.time < m_areaSetting.finishPrepareAt; }
		}

		public bool isPrepareAttackFinished
		{
			get { return TimeProvider.time >= prepareAttackEndAt; }
		}

		public bool isAttackFinished
		{
			get { return TimeProvider.time >= attackEndAt; }
		}

		/// <summary>
		/// Finish was called, the login says the match is over, or a multiplayer match ran out of
		/// time.
		/// </summary>
		public bool isFinished
		{
			get { return m_finished || m_login.finished || (isMulti && TimeProvider.time >= m_areaSetting.endAt); }
		}

		/// <summary>
		/// True while the past is being replayed after a login.
		/// </summary>
		public bool isOffline
		{
			get { return m_calculator.offlineLock.isLocked; }
		}

		/// <summary>
		/// True while a saved layout is being edited on the field: the calculators are held for it.
		/// </summary>
		public bool isLayouting
		{
			get { return m_calculator.isLocked; }
		}

		/// <summary>
		/// True while friends are connected to this city.
		/// </summary>
		public bool isExistFriend
		{
			get { return executor is SocialActionExecutor && numExecutors >= 2; }
		}

		/// <summary>
		/// True when the match ended because a team bought out the other's head office.
		/// </summary>
		public bool finishByBuyout { get; private set; }

		public void SetFinishByBuyout()
		{
			finishByBuyout = true;
			m_finished = true;
		}

		public void Finish()
		{
			m_finished = true;
		}

		#endregion

		#region Mission statistics

		public bool recoverFire { get; private set; }
		public bool recoverDisease { get; private set; }
		public bool recoverInfraDown { get; private set; }
		public bool robCoin { get; private set; }
		public bool robItem { get; private set; }
		public bool harvestVegetables { get; private set; }
		public bool doRevenge { get; private set; }
		public bool visitFriendTown { get; private set; }
		public bool useViewmode { get; private set; }
		public bool shareLandscape { get; private set; }
		public bool isOpenedRanking { get; private set; }
		public bool removeFriendsTrash { get; private set; }

		public int pvpCount
		{
			get { return m_pvpCount; }
		}

		public void SetPvpCount(int count)
		{
			m_pvpCount = count;
		}

		public void SetFlgRecoverFire() { recoverFire = true; }
		public void SetFlgRecoverDisease() { recoverDisease = true; }
		public void SetFlgRecoverInfraDown() { recoverInfraDown = true; }
		public void SetFlgRobCoin() { robCoin = true; }
		public void SetFlgRobItem() { robItem = true; }
		public void SetFlgDoRevenge() { doRevenge = true; }
		public void SetFlgVisitFriendTown() { visitFriendTown = true; }
		public void SetFlgUseViewmode() { useViewmode = true; }
		public void SetFlgShareLandscape() { shareLandscape = true; }
		public void SetFlgRankingOpen() { isOpenedRanking = true; }
		public void SetFlgRemoveFriendsTrash() { removeFriendsTrash = true; }

		#endregion

		#region Executors and actions

		/// <summary>
		/// The executor on top of the stack.
		/// </summary>
		public Executor<UserModel> executor
		{
			get { return m_executors.Count > 0 ? m_executors[m_executors.Count - 1] : null; }
		}

		public int numExecutors
		{
			get { return m_executors.Count; }
		}

		public ActionDispatcher dispatcher
		{
			get { return m_dispatcher; }
		}

		public void Push(Executor<UserModel> executor)
		{
			m_executors.Add(executor);
			var presidentExecutor = executor as PresidentExecutor;
			if (m_dispatcher != null && presidentExecutor != null)
			{
				m_dispatcher.OnPushExecutor(presidentExecutor);
			}
		}

		/// <summary>
		/// Leaves friend social mode: the social executor goes and the visitors leave.
		/// </summary>
		public void DisconnectFriendSocialMode()
		{
			while (m_executors.Count >= 2 && executor is SocialActionExecutor)
			{
				m_executors.RemoveAt(m_executors.Count - 1);
			}
			foreach (var visitor in visitors)
			{
				if (visitor != null)
				{
					UnityEngine.Object.Destroy(visitor.gameObject);
				}
			}
			visitors.Clear();
			if (myVisitor != null)
			{
				UnityEngine.Object.Destroy(myVisitor.gameObject);
				myVisitor = null;
			}
		}

		public string sessionHash
		{
			get { return m_sessionHash; }
		}

		/// <summary>
		/// One hash for the whole run of the application.
		/// </summary>
		public string sleepSessionHash
		{
			get { return s_sleepSessionHash ?? (s_sleepSessionHash = HashGenerator.defaultGenerator.Generate()); }
		}

		/// <summary>
		/// The number of the next action sent in this session, from 1.
		/// </summary>
		public int AcquireCount()
		{
			return ++m_actionCount;
		}

		HashSet<int> m_acquiredReservations = new HashSet<int>();

		/// <summary>
		/// Applies a reservation to the session once: a reservation already applied (by its id) is
		/// skipped, and one for a user this client does not manage is left to that user's client.
		/// </summary>
		public void AcquireReservation(Reservation reservation)
		{
			if (reservation == null || !reservation.ShouldProcess(this)) return;
			if (reservation.id != 0 && !m_acquiredReservations.Add(reservation.id)) return;
			reservation.Prepare(this);
			reservation.Execute(this);
		}

		/// <summary>
		/// Holds back the sending of actions, for an effect that has to play out first.
		/// </summary>
		public void ActionLock()
		{
			SingletonBehaviour<ActionSender>.Instance.Lock();
		}

		public void ActionUnlock()
		{
			SingletonBehaviour<ActionSender>.Instance.Unlock();
		}

		/// <summary>
		/// Marks every user of the session for a recalculation on the next tick.
		/// </summary>
		public void SetDirty()
		{
			foreach (var u in m_users)
			{
				u.SetDirty();
			}
			foreach (var u in m_pushedUsers)
			{
				u.SetDirty();
			}
		}

		public Locker locker
		{
			get { return m_locker; }
		}

		/// <summary>
		/// Locks the session: its calculators stop until Purge.
		/// </summary>
		public void Lock()
		{
			m_locker.Lock();
		}

		/// <summary>
		/// Releases every lock on the session and its calculators.
		/// </summary>
		public void Purge()
		{
			while (m_locker.isLocked)
			{
				m_locker.Unlock();
			}
			m_calculator.Purge();
		}

		public SessionCalculator calculator
		{
			get { return m_calculator; }
		}

		public void ClearCalculators()
		{
			m_calculator.Clear();
		}

		#endregion

		#region Prices

		/// <summary>
		/// Moving a building costs nothing; the data holds no moving price.
		/// </summary>
		public PriceModel GetMovingPrice(BuildingModel building, int distance)
		{
			return PriceModel.Empty;
		}

		/// <summary>
		/// The next area growing the user's population has not reached yet; null when every one is
		/// reached. With byTeam in a team match the team's population counts.
		/// </summary>
		public AreaGrowing GetNextGrowing(UserModel user, bool byTeam)
		{
			var growings = m_login.areaGrowings ?? m_areaSetting.areaGrowings;
			if (growings == null) return null;
			int people = byTeam ? TeamModel.GetCurrentPeople(user) : user.population.currentPeople;
			return growings.Where(x => x.people > people).OrderBy(x => x.people).FirstOrDefault();
		}

		#endregion

		#region Visitors, hunt and surprise

		/// <summary>
		/// Brings the visitor avatars in line with the list: avatars of users not in it leave, and
		/// users new to it get an avatar. The session user's own entry becomes myVisitor.
		/// </summary>
		public void UpdateVisitorStatus(List<VisitorModel> models)
		{
			models = models ?? new List<VisitorModel>();
			foreach (var visitor in visitors.Where(v => v == null || !models.Any(m => m.id == v.model.id)).ToList())
			{
				visitors.Remove(visitor);
				if (visitor != null)
				{
					UnityEngine.Object.Destroy(visitor.gameObject);
				}
			}
			foreach (var model in models)
			{
				var visitorModel = model;
				bool isMine = user != null && visitorModel.id == user.id;
				var existing = isMine ? myVisitor : visitors.FirstOrDefault(v => v.model.id == visitorModel.id);
				if (existing != null)
				{
					existing.model = visitorModel;
					continue;
				}
				var avatar = Visitor.Create(visitorModel.passport, (v, holder, succeeded) => { });
				avatar.model = visitorModel;
				if (isMine)
				{
					myVisitor = avatar;
				}
				else
				{
					visitors.Add(avatar);
					// The visitor's actions run for a user of this session.
					if (RetrieveUser(visitorModel.id) == null)
					{
						m_users.Add(new UserModel(visitorModel));
					}
				}
			}
		}

		/// <summary>
		/// The hunt going on in this city; null when there is none.
		/// </summary>
		public HuntingModel hunt
		{
			get { return m_hunt; }
		}

		/// <summary>
		/// The hunt the login brought that has not started in this session yet.
		/// </summary>
		public HuntingModel reservedHunt
		{
			get { return m_reservedHunt; }
		}

		public void SetHunt(HuntingModel model)
		{
			m_hunt = model;
			if (model != null && m_reservedHunt != null && m_reservedHunt.id == model.id)
			{
				m_reservedHunt = null;
			}
		}

		/// <summary>
		/// The hunted animal moves on to the building.
		/// </summary>
		public void UpdateHunt(HuntingModel model, BuildingModel building)
		{
			if (model == null) return;
			model.SetBuilding(building);
		}

		/// <summary>
		/// Counts a tap on the hunted animal; the tap that reaches the maximum completes the hunt,
		/// which ends it in this city. Otherwise the animal moves on to the building.
		/// </summary>
		public void TapHunt(HuntingModel model, int count, UserModel tapper, BuildingModel building, int totalCount)
		{
			if (model == null) return;
			model.SetCount(Math.Max(count, totalCount));
			if (model.currentCount >= model.maxCount)
			{
				var owner = model.owner != null ? RetrieveUser(model.owner.id) : null;
				(owner ?? tapper).CompleteHunt(model);
				if (m_hunt == model)
				{
					m_hunt = null;
				}
			}
			else
			{
				model.SetBuilding(building);
			}
		}

		public SurpriseModel surprise
		{
			get { return m_surprise; }
		}

		/// <summary>
		/// The object in the city that stands for the surprise; the grid sets it while it shows one.
		/// </summary>
		public SurpriseGoldMine surpriseObject { get; set; }

		public void SetSurprize(SurpriseModel model)
		{
			m_surprise = model;
		}

		/// <summary>
		/// The surprise was opened: the session user gets its rewards.
		/// </summary>
		public void OnOpenSurprise(Reward[] rewards)
		{
			if (m_surprise != null)
			{
				m_surprise.Open();
			}
			if (rewards != null && user != null)
			{
				user.GetRewards(rewards.ToList());
			}
		}

		public void OnCompleteSurprise(DateTime expire, Reward[] rewards)
		{
			if (m_surprise != null)
			{
				m_surprise.Complete(expire, rewards);
			}
		}

		#endregion

		#region Event panels

		public List<EventPanel> eventPanels
		{
			get { return m_eventPanels; }
		}

		/// <summary>
		/// One panel of each type.
		/// </summary>
		public IEnumerable<EventPanel> GetTypeUniqueEventPanels()
		{
			return m_eventPanels.GroupBy(x => x.type).Select(x => x.First());
		}

		/// <summary>
		/// True in a multiplayer match that is still running and has panels to spin.
		/// </summary>
		public bool HasValidEventPanel()
		{
			return isMulti && !isFinished && m_eventPanels.Any(x => x.type != EventPanelType.NONE);
		}

		/// <summary>
		/// Draws whether finishing a building starts a spin of the panels; the actions to run for
		/// it, none when it does not.
		/// </summary>
		public IEnumerable<PresidentAction> LotteryEventPanel()
		{
			if (!HasValidEventPanel() || user == null)
			{
				return Enumerable.Empty<PresidentAction>();
			}
			var data = m_login.eventPanel;
			if (data == null || UnityEngine.Random.Range(0, 100) >= data.lotteryRate)
			{
				return Enumerable.Empty<PresidentAction>();
			}
			return new PresidentAction[] { new EventPanelStart() };
		}

		/// <summary>
		/// Stops the spin of the session user: a panel is drawn by weight and the action it brings
		/// is returned; null when no panel can be drawn.
		/// </summary>
		public PresidentAction ChooseEventPanel()
		{
			if (!HasValidEventPanel() || user == null) return null;
			var panels = m_eventPanels.Where(x => x.type != EventPanelType.NONE && x.IsInvocable(user)).ToList();
			int total = panels.Sum(x => Math.Max(0, x.weight));
			if (total <= 0) return null;
			int hit = UnityEngine.Random.Range(0, total);
			foreach (var panel in panels)
			{
				hit -= Math.Max(0, panel.weight);
				if (hit < 0)
				{
					return panel.CreateActions(user).FirstOrDefault();
				}
			}
			return null;
		}

		/// <summary>
		/// The actions the first panel of the type brings for the user.
		/// </summary>
		public IEnumerable<PresidentAction> InvokeEventPanel(UserModel target, EventPanelType type)
		{
			var panel = m_eventPanels.FirstOrDefault(x => x.type == type);
			if (panel == null || target == null)
			{
				return Enumerable.Empty<PresidentAction>();
			}
			return panel.CreateActions(target);
		}

		public void Emit(EventType type, object param = null)
		{
			OnEvent(new Event(type, param));
		}

		#endregion

		/// <summary>
		/// Stops the session: the calculators are cleared and the buildings let go of their indexes.
		/// It stays Session.current until another session is initialized.
		/// </summary>
		public void Dispose()
		{
			if (m_disposed) return;
			m_disposed = true;
			m_calculator.Clear();
			if (m_buildings != null)
			{
				m_buildings.Dispose();
			}
		}
	}
}
