/*
 * Holds one user's game state: data fields marked with SerializableField, and runtime links to a
 * Session that Initialize or InitializeAsOther sets up. Setters that change amounts, GetRewards
 * and every buildings event call SetDirty, and OnTick uses that flag to refresh cached values,
 * recalculate population, try a level-up for the player's own city and emit EventType.ALL. Changes
 * are reported to listeners through OnEvent as Event objects; CheckScene subscribes to them to
 * keep unlocked scenes current. Reserved buildings from PvP are moved into storageBuildings by the
 * UpdateStorageInPvP overloads and MoveAlreadyDisplayedReservedBuildings. One of the two
 * Initialize methods must run before OnTick, OnPost or executor, because they read buildings, area
 * and session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
    public partial class UserModel : ILockable, IHasCompatibleVersion, IHasHash, IHasMoney,
                             IHasRank, IHasTeamId, IHasUserExecutor, IHasUserId, IMinimumUserModel,
                             IUserRelationshipModel
    {
        private static Logger s_logger = new Logger("ingame.model.user");

        /// <summary>
        /// Pairs an EventType with an optional param typed as object, so receivers must cast it:
        /// CheckScene expects a SceneDef for FINISH_SCENE, and CompleteHunt passes its HuntingModel
        /// with HUNT_COMPLETE.
        /// </summary>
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

        /// <summary>
        /// In this file ALL comes from OnTick, INITIALIZE from Initialize, CHANGE_RANK from the
        /// rank setter, HUNT_COMPLETE from CompleteHunt and UPDATE_RESERVED_STORAGE from
        /// UpdateStorageInPvP; CheckScene acts on FINISH_SCENE and skips unlocking on INITIALIZE
        /// and START_TUTORIAL.
        /// </summary>
        public enum EventType
        {
            ALL,
            INITIALIZE,
            LEVEL_UP,
            UPDATE_PEOPLE,
            FINISH_MISSION,
            GET_STAFF,
            LEVEL_UP_STAFF,
            LEVEL_CAP_STAFF,
            TROUBLE_START,
            TROUBLE_RESCUE,
            TROUBLE_END,
            TROUBLE_REWARD,
            INSTRUCTIONS,
            EXTEND,
            FINISH_SCENE,
            START_TUTORIAL,
            CHANGE_PEOPLE,
            UPDATE_RESERVED_STORAGE,
            REQUEST_UPDATE_RESERVED_STORAGE,
            MULTI_EVENT_MESSAGE,
            REQUEST_MULTI_EVENT_MESSAGE,
            SKILL_INVOKE,
            CHANGE_RANK,
            HUNT_COMPLETE,
            CAPTURE_FIRST,
            CAPTURE_AMOUNT,
            CAPTURE_GENRE_COMPLETE,
            CAPTURE_ALL_COMPLETE,
            CAPTURE_EVOLUTION,
            REQUEST_SHOW_LOGIN_EVENT,
            VIP_LEVEL_UP,
        }

        /// <summary>
        /// Backs id and, through IHasHash.hash, the hash string.
        /// </summary>
        [SerializableField("id")]
        protected XorInt m_id;
        
        /// <summary>
        /// Created on the first read of Reference and then kept, so later reads and the implicit
        /// conversion to Users.Ref all return the same object.
        /// </summary>
        Users.Ref m_Reference = null;
        public Users.Ref Reference {
            get {
                return m_Reference ?? (
                m_Reference = new Users.Ref(this));
            }
        }

        [SerializableField("name")]
        protected string m_name;

        [SerializableField("comment")]
        [Optional]
        protected CommentModel m_comment;

        [SerializableField("companyId")]
        [TemporaryOptional]
        protected Def<CompanyDef>.Ref m_company;

        [SerializableField("levelId", "ユーザーレベル")]
        protected Def<LevelDef>.Ref m_level;

        /// <summary>
        /// Not serialized; it is null until UpdateEffectiveLevel copies m_level into it or the
        /// effectiveLevel setter runs, so reading effectiveLevel before then dereferences null.
        /// </summary>
        protected Def<LevelDef>.Ref m_effectiveLevel;

        /// <summary>
        /// The initializer runs at every construction, so a new instance starts at VIP level id 1
        /// until something assigns vipLevel.
        /// </summary>
        [SerializableField("vipLevelId", "VIPレベル")]
        [TemporaryOptional]
        protected Def<VipLevelDef>.Ref m_vipLevel = Def<VipLevelDef>.Get(1).Reference;

        [SerializableField("vipPoint", "VIPポイント")]
        [TemporaryOptional]
        XorInt m_vipPoint = 0;

        /// <summary>
        /// Changed only by the full constructor and SetGold, because the gold property has no
        /// setter; goldOffset is kept separately and is not added to it here.
        /// </summary>
        [SerializableField("gold")] 
        XorInt m_gold = 0;
        int m_goldOffset = 0;

        [SerializableField("areaId")]
        [Optional]
        protected XorInt m_areaId = 1;

        [SerializableField("coin")]
        public XorInt m_coin;

        [SerializableField("point")]
        public XorInt m_battlePoint;

        [SerializableField("developmentPoint")]
        [Optional]
        public XorInt m_developmentPoint;

        /// <summary> 発展度計算用のスコア </summary>
        public int developmentScore { get; set; }

        /// <summary> チップ </summary>
        [SerializableField("chip")]
        [Optional]
        public XorLong m_chip;

        /// <summary>
        /// 彼女の機嫌
        /// </summary>
        [Obsolete] public int m_good;

        [SerializableField("currentArea")]
        [Optional]
        protected string m_currentAreaHash;

        /// <summary>
        /// Initialize checks this for null before passing the building capacity to it.
        /// </summary>
        [SerializableField("storages")]
        [Optional(generateDefault = true, notNull = true)]
        protected StorageBuildings m_storageBuildings;

        /// <summary>
        /// May be null; the parameterless UpdateStorageInPvP and
        /// MoveAlreadyDisplayedReservedBuildings check for that, but UpdateStorageInPvP(model)
        /// expects a non-null list.
        /// </summary>
        [SerializableField("reserves")]
        [Optional]
        protected List<ReservedStorageBuildingModel> m_reservedBuildings;

        /// <summary>
        /// Receives the def id of every reserved building moved into storage; it is a plain list,
        /// so the same id can appear more than once, and nothing here clears it.
        /// </summary>
        public List<int> firstTimeSkillBoostBuildingParams = new List<int>();

        /// <summary>
        /// Not serialized; created on the first read of items or rebuilt by UpdateItems from the
        /// serialized item lists below.
        /// </summary>
        protected Items m_items;

        [SerializableField("items")]
        [Optional(generateDefault = true, notNull = true)]
        protected List<ItemModel> m_defaultItems = new List<ItemModel>();

        [SerializableField(name = "attackerItems")]
        [Optional(generateDefault = true, notNull = true)]
        protected List<ItemModel> m_attackerItems = new List<ItemModel>();

        [SerializableField("eventItems")]
        [Optional(generateDefault = true, notNull = true)]
        public List<ItemModel> m_eventItems = new List<ItemModel>();

        [SerializableField("capacity")]
        [TemporaryOptional(generateDefault = true, notNull = true)]
        protected StorageCapacityModel m_capacity;

        [SerializableField("layout")]
        [TemporaryOptional(generateDefault = true, notNull = true)]
        protected LayoutInfoModel m_layout;

        [SerializableField("otherAreaBuilding")]
        [Optional]
        protected List<OtherAreaBuildingModel> m_otherAreaBuilding = new List<OtherAreaBuildingModel>();

        [SerializableField("colorType")]
        [Optional]
        protected int m_colorType;

        [SerializableField("buildingColor")]
        [Optional]
        protected ColorModel m_buildingColor;

        [SerializableField("nameColor")]
        [Optional]
        protected ColorModel m_nameColor;

        [SerializableField("isNpc")]
        [Optional]
        protected bool m_isNpc;

        [SerializableField("npcParameter")]
        [Optional]
        NpcParameter m_npcParameter;

        /// <summary>
        /// Defaults to 1 when the data has none and is exposed read-only as compatibleVersion.
        /// </summary>
        [SerializableField("acv")]
        [Optional]
        protected XorInt m_compatibilityVersion = 1;

        [SerializableField("passport")]
        [Optional]
        protected PassportModel m_passport;

        [SerializableField("birth")]
        protected BirthModel m_birth;

        [SerializableField("rating")]
        protected RatingModel m_rating;

        [SerializableField("attackerLevels")]
        [TemporaryOptional]
        protected AttackerLevels m_attackerLevels = new AttackerLevels();

        Locker m_locker = new Locker().SetLabel("user");

        protected int m_notice;

        protected int m_citylog;

        /// <summary>
        /// Null until SetDeck is called; deck indexes it with selectDeckIndex.
        /// </summary>
        List<Deck> m_decks;

        public TemporaryBuildings temporaryBuildings = new TemporaryBuildings();

        public HashSet<int> executingScenes = new HashSet<int>();

        /// <summary>
        /// Leaves every field at its initializer; CreateFromMinimumUserModel builds on this.
        /// </summary>
        public UserModel()
        {
        }

        public UserModel(int id)
        {
            m_id = id;
        }

        /// <summary>
        /// Beyond id and area hash, only sets level id 1 and an empty layout, so other references
        /// such as storages and rating stay null.
        /// </summary>
        public UserModel(int id, string currentAreaHash)
        {
            m_id = id;
            m_currentAreaHash = currentAreaHash;
            m_level = new Def<LevelDef>.Ref(1);
            m_layout = new LayoutInfoModel();
        }

        /// <summary>
        /// Builds a complete stand-alone user: the area hash is the literal "CURRENT_AREA",
        /// storages and birth are new, capacity gets twelve values of 100, rating is set with
        /// SetDummy(1) and both follow flags are true.
        /// </summary>
        public UserModel(int id, string name, ColorModel buildingColor, ColorModel nameColor, Def<LevelDef>.Ref level,
                         int coin, int gold, int point, bool isNpc, PassportModel passport,
                         List<ReservedStorageBuildingModel> reservedBuildings, NpcParameter npcParam, Def<CompanyDef>.Ref company)
        {
            m_layout = new LayoutInfoModel();
            m_id = id;
            m_name = name;
            m_buildingColor = buildingColor;
            m_nameColor = nameColor;
            m_level = level;
            m_coin = coin;
            m_gold = gold;
            m_battlePoint = point;
            m_isNpc = isNpc;
            m_reservedBuildings = reservedBuildings;
            m_currentAreaHash = "CURRENT_AREA";
            m_storageBuildings = new StorageBuildings();
            m_birth = new BirthModel();
            m_passport = passport;
            m_capacity = new StorageCapacityModel();
            m_capacity.Set(100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100);
            m_rating = new RatingModel();
            m_rating.SetDummy(1);
            follow = true;
            follower = true;
            m_npcParameter = npcParam;
            m_company = company;
        }

        /// <summary>
        /// Copies only id and name from the visitor; everything else keeps its field initializer.
        /// </summary>
        public UserModel(VisitorModel visitor)
        {
            m_id = visitor.id;
            m_name = visitor.name;
        }

        public int id
        {
            get { return m_id; }
            set {
                m_id = value;
            }
        }
        /// <summary>
        /// The decimal text of id, so id 42 gives "42".
        /// </summary>
        string IHasHash.hash {
            get {
                return id.ToString();
            }
        }
        /// <summary>
        /// Looks the team up through Session.current on every read, not through the session bound
        /// by Initialize.
        /// </summary>
        public int teamId
        {
            get { return Session.current.teams.Get(this).id; }
        }
        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        /// <summary>
        /// The getter converts the stored CommentModel with an explicit cast; the setter always
        /// wraps the value in a new CommentModel.
        /// </summary>
        public string comment
        {
            get { return (string)m_comment; }
            set { m_comment = new CommentModel(value); }
        }

        public CompanyDef company
        {
            get { return m_company.Value; }
        }

        /// <summary>
        /// nameColor already falls back to the default color, so the plain name comes back only
        /// when that default is null too; otherwise the name is placed into the color's markup
        /// format string.
        /// </summary>
        public string coloredName
        {
            get
            {
                return nameColor != null ? string.Format(nameColor.colorMarkUpFormat, name) : name;
            }
        }

        public LevelDef level
        {
            get { return m_level.Value; }
            set { m_level = value.Reference; }
        }

        public LevelDef effectiveLevel
        {
            get { return m_effectiveLevel.Value; }
            set { m_effectiveLevel = value.Reference; }
        }

        public VipLevelDef vipLevel
        {
            get { return m_vipLevel.Value; }
            set { m_vipLevel = value.Reference; }
        }

        public int vipPoint
        {
            get { return m_vipPoint; }
        }
        public int gold
        {
            get { return m_gold; }
        }
        /// <summary>
        /// 後から追加されるジェムの数
        /// 0以外は間違ったサーバーからデータを受け取っている。
        /// </summary>
        public int goldOffset
        {
            get { return m_goldOffset; }
            set { m_goldOffset = value; }
        }

        public int areaId
        {
            get { return m_areaId; }
            set { m_areaId = value; }
        }

        /// <summary>
        /// Like battlePoint, developmentPoint, chip, good, notice and citylog, assigning coin marks
        /// the model dirty even when the value is unchanged, so the next qualifying OnTick
        /// recalculates and emits ALL.
        /// </summary>
        public int coin
        {
            get { return m_coin; }
            set
            {
                m_coin = value;
                SetDirty();
            }
        }

        public int battlePoint
        {
            get { return m_battlePoint; }
            set
            {
                m_battlePoint = value;
                SetDirty();
            }
        }

        public int developmentPoint
        {
            get { return m_developmentPoint; }
            set
            {
                m_developmentPoint = value;
                SetDirty();
            }
        }

        public long chip
        {
            get { return m_chip; }
            set
            {
                m_chip = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Wraps the obsolete m_good, which has no SerializableField attribute.
        /// </summary>
        public int good
        {
            get { return m_good; }
            set
            {
                m_good = value;
                SetDirty();
            }
        }

        public string currentAreaHash
        {
            get { return m_currentAreaHash; }
        }

        public StorageBuildings storageBuildings
        {
            get {
                return m_storageBuildings;
            }
        }

        public List<ReservedStorageBuildingModel> reservedBuildings
        {
            get { return m_reservedBuildings; }
            set { m_reservedBuildings = value; }
        }

        public Items items
        {
            get { return m_items ?? (m_items = new Items(this)); }
        }

        public List<ItemModel> defaultItems
        {
            get { return m_defaultItems; }
            set { m_defaultItems = value; }
        }

        public List<ItemModel> attackerItems
        {
            get { return m_attackerItems; }
            set { m_attackerItems = value; }
        }

        public List<ItemModel> eventItems
        {
            get { return m_eventItems; }
            set { m_eventItems = value; }
        }

        public StorageCapacityModel capacity
        {
            get { return m_capacity; }
        }

        public LayoutInfoModel layout
        {
            get { return m_layout; }
        }

        public List<OtherAreaBuildingModel> otherAreaBuilding
        {
            get { return m_otherAreaBuilding; }
        }

        public int colorType
        {
            get { return m_colorType; }
            set { m_colorType = value; }
        }

        /// <summary>
        /// Falls back to ConstantsDef's default color when no building color was set or loaded.
        /// </summary>
        public ColorModel buildingColor
        {
            get { return m_buildingColor ?? ConstantsDef.Instance.defaultColor; }
        }

        public ColorModel nameColor
        {
            get { return m_nameColor ?? ConstantsDef.Instance.defaultColor; }
        }

        public bool isNpc { get { return m_isNpc; } }

        public NpcParameter npcParameter
        {
            // Falls back to the shared default NPC parameter, so callers receive that object
            // rather than null.
            get { return m_npcParameter != null ? m_npcParameter : ConstantsDef.Instance.defaultNpcParameter; }
        }

        public PassportModel passport
        {
            get { return m_passport; }
        }

        public BirthModel birth
        {
            get { return m_birth; }
            set { m_birth = value; }
        }

        public RatingModel rating
        {
            get { return m_rating; }
        }

        public AttackerLevels attackerLevels
        {
            get { return m_attackerLevels; }
        }

        public Locker locker
        {
            get { return m_locker; }
        }

        public int notice
        {
            get { return m_notice; }
            set
            {
                m_notice = value;
                SetDirty();
            }
        }

        /// <summary>
        /// A plain auto-property, so unlike notice, assigning it does not mark the model dirty.
        /// </summary>
        public int checkedNotice { get; set; }

        public int citylog
        {
            get { return m_citylog; }
            set
            {
                m_citylog = value;
                SetDirty();
            }
        }
        public bool follow { get; set; }
        public bool follower { get; set; }

        public int compatibleVersion { get { return m_compatibilityVersion; } }

        public string region { get; set; }

        public List<Deck> decks
        {
            get { return m_decks; }
        }
        public void SetDeck(List<Deck> d)
        {
            m_decks = d;
        }
        public int selectDeckIndex { get; set; }
        public Deck deck
        {
            // Throws if SetDeck has not been called or selectDeckIndex is outside the list; the
            // index starts at 0.
            get
            {
                return m_decks[selectDeckIndex];
            }
        }

        private int m_rank;
        /// <summary>
        /// Starts with an empty delegate, so OnEvent can be raised without a null check even when
        /// nothing has subscribed.
        /// </summary>
        public event Action<Event> OnEvent = delegate { };

        /// <summary>
        /// Raises CHANGE_RANK with no param only when the value actually changes; setting 3 while
        /// the rank is already 3 does nothing. The rank is not serialized and does not mark the
        /// model dirty.
        /// </summary>
        public int rank
        {
            get { return m_rank; }
            set
            {
                if (m_rank == value)
                {
                    return;
                }
                m_rank = value;
                OnEvent(new Event(EventType.CHANGE_RANK));
            }
        }

        public bool isInTutorial
        {
            // Reads the global tutorial controller, so the answer is the same for every UserModel.
            get
            {
                return Tutorial.TutorialController.Instance.processing;
            }
        }

        /// <summary>
        /// Set by SetDirty and cleared only in OnTick, which does its work only while this is true.
        /// </summary>
        private bool m_isDirty = false;

        public bool isDirty
        {
            get { return m_isDirty; }
        }

        public void SetDirty()
        {
            m_isDirty = true;
        }

        private Population m_population = new Population();

        public Population population
        {
            get { return m_population; }
        }

        public void SetPopulation(Population p)
        {
            m_population = p;
        }

        public ResourceDispatcher.Result electricity;
        public ResourceDispatcher.Result water;

        /// <summary>
        /// Starts at 3 unless assigned.
        /// </summary>
        int m_contractableStaffNum = 3;

        public int contractableStaffNum
        {
            get { return m_contractableStaffNum; }
            set { m_contractableStaffNum = value; }
        }

        /// <summary>
        /// Reads through session, which is null until Initialize or InitializeAsOther runs.
        /// </summary>
        public Executor<UserModel> executor {
            get { return session.executor; }
        }

        public UserModel GetProxyUser()
        {
            return this;
        }

        public AreaModel area { get; private set; }

        WeakReference<Buildings> m_buildings = new WeakReference<Buildings>(null);

        /// <summary>
        /// Stored in m_buildings' Target; only Initialize and InitializeAsOther assign it, through
        /// the private setter.
        /// </summary>
        public Buildings buildings { get {
                return m_buildings.Target;
            } private set {
                m_buildings.Target = value;
            }
        }
        public Missions missions { get; private set; }

        /// <summary>
        /// アンロック済みシーン
        /// </summary>
        public List<Def<SceneDef>.Ref> scenes { get; set; }

        [Obsolete]
        public MiniMissions miniMissions { get; private set; }
        public Session session { get; private set; }

        /// <summary>
        /// session有効状態を考慮しないgold変数へのset
        /// session == null状態で動作する
        /// </summary>
        /// <param name="g"></param>
        public void SetGold(int g)
        {
            m_gold = g;
            SetDirty();
        }

        /// <summary>
        /// Replaces the point total outright; AddVipPoint adds to it instead.
        /// </summary>
        public void SetVipPoint(int vipPoint)
        {
            m_vipPoint = vipPoint;
            SetDirty();
        }
        /// <summary>
        /// Adds without any range check, so 120 plus 30 gives 150 and a negative point lowers the
        /// total.
        /// </summary>
        public void AddVipPoint(int point)
        {
            m_vipPoint += point;
            SetDirty();
        }

        /// <summary>
        /// Discards the current Items wrapper and builds a new one from this user.
        /// </summary>
        public void UpdateItems()
        {
            m_items = new Items(this);
        }

        public void UpdateEffectiveLevel()
        {
            m_effectiveLevel = m_level;
        }
        
        /// <summary>
        /// Binds the model to a session, in an order that matters: effective level first, then
        /// session, area, buildings, missions and scenes, because the later steps read them. The
        /// notice copy goes through the setter and so marks the model dirty. Each call adds another
        /// handler with +=, so calling it twice would run HandleBuildingsEvent and CheckScene twice
        /// per event.
        /// </summary>
        public void Initialize(Session s)
        {
            UpdateEffectiveLevel();

            session = s;

            area = s.areas.Get(this);
            buildings = s.buildings;
            missions = s.missions;
            scenes = s.scenes;

            notice = s.notice;

            if (buildings != null)
            {
                buildings.OnEvent += HandleBuildingsEvent;
            }
            if (missions != null)
            {
                missions.Initialize(this);
            }
            if (storageBuildings != null) {
                storageBuildings.SetCapacity(capacity.buildingCapacity);
            }
            // Population is initialized with the area just taken from the session and then
            // calculated against the bound buildings.
            population.Initialize(this, area);
            population.Calculate(this, buildings);

            // 一応書いておく 施設をすぐ開放できることがあるので
            if (scenes != null && s.user.IsSameUser(this))
            {
                // Subscribed before INITIALIZE is emitted, so CheckScene receives that event but
                // does not try unlocks on it.
                OnEvent += CheckScene;
            }

            // Marks the model dirty before INITIALIZE is emitted, so the first OnTick afterwards
            // always does a full pass.
            SetDirty();
            Emit(EventType.INITIALIZE);
        }

        // ※セッションがなくbuildingだけ見られる場合
        public void InitializeAsOther(Session s)
        {
            session = s;

            buildings = s.buildings;
            area = s.areas.Get(this);

            buildings.OnEvent += HandleBuildingsEvent;

            population.Initialize(this, area);
            population.Calculate(this, buildings);
        }

        /// <summary>
        /// Only stores the speed as the population's tutorial bias; the effect shows on the next
        /// population calculation.
        /// </summary>
        public void fastForwardPeople(float speed)
        {
            population.tutorialBias = speed;
        }

        /// <summary>
        /// Resets the bias to 0 and recalculates at once against the given buildings rather than
        /// the bound ones.
        /// </summary>
        public void StopFastForward(Buildings b)
        {
            population.tutorialBias = 0;
            population.Calculate(this, b);
        }

        /// <summary>
        /// A null list does nothing. forceStorage chooses ForceApply over Apply for every reward,
        /// and the model is marked dirty even when the list is empty.
        /// </summary>
        public void GetRewards(List<Reward> rewards, bool forceStorage = false)
        {
            if (rewards == null) return;
            foreach (var reward in rewards)
            {
                if (forceStorage)
                {
                    reward.ForceApply(this);
                }
                else
                {
                    reward.Apply(this);
                }
            }
            SetDirty();
        }

        public void CompleteHunt(HuntingModel hunt)
        {
            // notice is raised through its setter, so it also dirties, and only when this is the
            // session's own user and the hunt has at least one completion reward; HUNT_COMPLETE is
            // emitted in every case.
            if (Session.current.self.IsSameUser(this) && hunt.completeReward != null && hunt.completeReward.Count > 0)
            {
                notice++;
            }
            Emit(EventType.HUNT_COMPLETE, hunt);
        }

        public void InvokeEvents()
        {
            if (missions != null)
            {
                missions.TryFinish();
            }
        }

        public IEnumerable<BuildingModel> GetAffectedBuildings(IBuildingModel building, Vector2 pos, bool rot)
        {
            return buildings.GetAffectedBuildings(building, pos, rot);
        }

        /// <summary>
        /// Does nothing unless the model is dirty and the bound buildings are not disposed;
        /// buildings must be bound by then, or reading IsDisposed fails. The flag is cleared first,
        /// so a SetDirty raised during this pass schedules another pass on the next tick instead of
        /// being lost.
        /// </summary>
        public void OnTick(DateTime time, bool updateSkills)
        {
            if (m_isDirty && !buildings.IsDisposed)
            {
                m_isDirty = false;

                // With updateSkills, cached values are refreshed and passive skills recomputed
                // before the population pass; cached values are refreshed again before and after
                // RecalculatePopulation either way.
                if (updateSkills)
                {
                    CachedValueManager.defaultManager.Update();
                    buildings.UpdateAvailablePassiveSkill();
                }

                CachedValueManager.defaultManager.Update();
                RecalculatePopulation();
                CachedValueManager.defaultManager.Update();

                // The player's own city levels up when its people reach the next level.
                if (session != null && session.isMyCity && IsSameUser(session.self))
                {
                    this.TryLevelUp();
                }

                Emit(UserModel.EventType.ALL);
            }
        }

        public void RecalculatePopulation()
        {
            population.Calculate(this, buildings);
        }

        /// <summary>
        /// Reacts to every buildings event the same way, whatever its type.
        /// </summary>
        private void HandleBuildingsEvent(Buildings.Event evt)
        {
            SetDirty();
        }

        public void OnPost()
        {
            SavePeople();
        }

        /// <summary>
        /// Rounds population down into the area, so 123.9 people are stored as 123; area must have
        /// been set by Initialize or InitializeAsOther.
        /// </summary>
        void SavePeople()
        {
            area.people = (int)Mathf.Floor((float)population.currentAreaPeople);
        }

        /// <summary>
        /// Returns at once while the user is locked. A FINISH_SCENE event must carry a SceneDef or
        /// this throws, and that scene is removed from scenes before any unlock attempt, so a
        /// single event both removes it and may unlock others.
        /// </summary>
        public void CheckScene(UserModel.Event evt)
        {
            if (this.IsLocked()) return;

            if (evt.type == EventType.FINISH_SCENE)
            {
                var finishedScene = evt.param as SceneDef;
                if (finishedScene == null)
                {
                    throw new InvalidOperationException("Scene not found");
                }
                SceneDefExtensions.Remove(scenes, finishedScene);
            }

            // 初回時（EventType.INITIALIZE）、
            // チュートリアル開始時（EventType.START_TUTORIAL）、
            // カード判定のオフライン時（Session.current.isOffline）はシーンをチェックしない
            if (evt.type != EventType.INITIALIZE && evt.type != EventType.START_TUTORIAL && !Session.current.isOffline)
            {
                scenes.TryUnlockScene(this);
            }
        }

        /// <summary>
        /// For the current session user it only emits UPDATE_RESERVED_STORAGE for listeners to
        /// handle. For another user it moves each displayable reserved entry into storage, with the
        /// ToList snapshot taken first because the per-model overload removes entries from the list
        /// being walked.
        /// </summary>
        public void UpdateStorageInPvP()
        {

            if (IsSameUser(Session.current.user))
            {
                OnEvent(new Event(EventType.UPDATE_RESERVED_STORAGE));
            }
            else if(this.reservedBuildings != null)
            {
                foreach (var reserved in this.reservedBuildings.Where(x => x.displayable).ToList())
                {
                    UpdateStorageInPvP(reserved);
                }
            }
        }

        /// <summary>
        /// Moves entries shown strictly before lastUpdate into storage, so an entry whose
        /// displayedAt equals lastUpdate stays. Unlike UpdateStorageInPvP(model), it records def
        /// ids without a version check. Removal uses the same predicate but runs after the loop, so
        /// the list is not changed while the query enumerates it.
        /// </summary>
        public void MoveAlreadyDisplayedReservedBuildings(DateTime lastUpdate)
        {
            if (this.reservedBuildings != null)
            {
                foreach (var reserved in this.reservedBuildings.Where(x => x.displayable && x.displayedAt < lastUpdate))
                {
                    storageBuildings.Add(reserved.def, (int)reserved.count, fromPvpReserved: true);
                    firstTimeSkillBoostBuildingParams.Add(reserved.def.id);
                }
                this.reservedBuildings.RemoveAll(x => x.displayable && x.displayedAt < lastUpdate);
            }
        }

        /// <summary>
        /// Adds the reserved count, cast to int, to storage and removes that entry from the list;
        /// the def id is recorded only when the running version supports FirstTimeSkillBoost.
        /// </summary>
        public void UpdateStorageInPvP(ReservedStorageBuildingModel model)
        {
            storageBuildings.Add(model.def, (int)model.count, fromPvpReserved: true);
            reservedBuildings.Remove(model);

            if (VersionContext.IsCompatibleWith(App.VersionNumber.FirstTimeSkillBoost))
            {
                this.firstTimeSkillBoostBuildingParams.Add(model.def.id);
            }
        }

        public void Emit(EventType type, object param = null)
        {
            OnEvent(new Event(type, param));
        }

        /// <summary>
        /// Prepare is called before the operation is handed back, so callers receive it ready.
        /// </summary>
        public TemporaryOperation Temporary()
        {
            var op = new PopulationTemporaryOperation(this);
            op.Prepare();
            return op;
        }

        /// <summary>
        /// Copies id, name, follow flags and region; every other field keeps its initializer, and
        /// neither Initialize method is called.
        /// </summary>
        public static UserModel CreateFromMinimumUserModel(IUserRelationshipModel model)
        {
            UserModel user;
            user = new UserModel();
            user.id = model.id;
            user.name = model.name;
            user.follow = model.follow;
            user.follower = model.follower;
            user.region = model.region;
            return user;
        }

        /// <summary>
        /// Returns false when the debug switch ignores buyable counts, and otherwise true whenever
        /// GetBuyableNum's group lookup gives anything other than int.MaxValue, which here stands
        /// for no limit.
        /// </summary>
        public bool HasBuyableLimit(BuildingDef building, Session session, LevelDef _level = null)
        {
            if (PresidentDebugCommands.IgnoreBuyableCount)
            {
                return false;
            }

            LevelDef l = null;
            if (session.areaSetting.buyableByTeam)
            {
                // With team buying, the team's level decides and _level is ignored. As in
                // GetBuyableNum, a missing team means zero may be bought, which is a limit.
                if (this.GetTeam() == null)
                {
                    return true;
                }
                l = this.GetTeam().level.ToLevel();
            }
            else
            {
                // Without team buying, an explicit _level wins over the user's own level.
                l = _level != null ? _level : level;
            }

            return LevelBuildingGroupDef.GetBuyableNum(buildings, storageBuildings, this, building, l, otherAreaBuilding) != int.MaxValue;
        }

        /// <summary>
        /// 購入可能数が取得できない場合は0を返す
        /// </summary>
        /// <param name="building"></param>
        /// <param name="session"></param>
        /// <param name="_level">nullの時はprofileから取得</param>
        /// <returns></returns>
        public int GetBuyableNum(BuildingDef building, Session session, LevelDef _level = null)
        {
            if (PresidentDebugCommands.IgnoreBuyableCount)
            {
                return int.MaxValue;
            }

            LevelDef l = null;
            if (session.areaSetting.buyableByTeam)
            {
                if (this.GetTeam() == null)
                {
                    return 0;
                }
                l = this.GetTeam().level.ToLevel();
            }
            else
            {
                l = _level != null ? _level : level;
            }
            
            return LevelBuildingGroupDef.GetBuyableNum(buildings, storageBuildings, this, building, l, otherAreaBuilding);
        }

        public AttackerLevelDef GetAttackerLevel(Def<AttackerDef>.Ref attacker)
        {
            return attackerLevels.GetAttackerLevel(attacker);
        }

        public void UpdateAttackerLevel(Def<AttackerDef>.Ref attacker, int level)
        {
            attackerLevels.UpdateAttackerLevel(attacker, level);
        }

        /// <summary>
        /// Only a BuildingModel can belong to a user; any other IBuildingModel gives false.
        /// </summary>
        public bool IsOwnerOf(IBuildingModel building)
        {
            return building is BuildingModel && this.IsSameUser(((BuildingModel)building).user);
        }

        public override string ToString()
        {
            // A user named abc with id 7 prints as "abc#7".
            return $"{name}#{id}";
        }

        /// <summary>
        /// These protected overloads compare by IsSameUser and do not override
        /// object.Equals(object).
        /// </summary>
        protected bool Equals(Users.Ref user)
        {
            return this.IsSameUser(user);
        }

        protected bool Equals(UserModel user)
        {
            return this.IsSameUser(user);
        }

        /// <summary>
        /// Returns the cached Reference, so converting twice gives the same Users.Ref; a null user
        /// throws NullReferenceException.
        /// </summary>
        public static implicit operator Users.Ref(UserModel user)
        {
            return user.Reference; 
        }
    }

}
