/*
 * Spawns, tracks and removes the wandering mob characters of the city view. Start subscribes the
 * grid facade to OnEvent and schedules InvokeUpdate about every 3.31 seconds. Each tick can remove
 * one over-cap mob per category. It then hands at most one chosen definition to InitMob: a hunt
 * helper, a mission mob, a gacha-theme mob or a regular level mob. InitMob builds one mob at a
 * time in m_initingMob and adds it to m_mobs only when its asynchronous Initialize callback
 * succeeds for the same start time. Add applies the same trimming to a caller-supplied batch,
 * spacing spawns one second apart, and each removal raises DESTROY through OnEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using President;
using President.Models;
using President.Models.Defs;
using President.Grid;

public class MobController : Singleton<MobController>, ILockable
{
    /// <summary>
    /// Cap on simultaneous gacha-theme mobs; while three or more exist, one removable gacha mob is
    /// dropped per tick or batch step.
    /// </summary>
    private const int MaxGachaMobCount = 3;

    /// <summary>
    /// Seconds after which a pending initialization stops blocking spawns through isIniting, and
    /// after which Add destroys it.
    /// </summary>
    private const float InitMobTimeout = 5.0f;
    [SerializeField]
    protected Mob m_mobPrefab;

    [SerializeField]
    protected Shader defaultShader;

    [SerializeField]
    protected Shader attackerShader;

    /// <summary>
    /// Set by HideAllMob and cleared by ShowAllMob, so a mob that finishes initializing while mobs
    /// are hidden starts hidden too.
    /// </summary>
    private bool m_isHideMobs = false;

    /// <summary>
    /// Holds only mobs whose initialization succeeded; the one being built stays in m_initingMob
    /// until its callback adds it.
    /// </summary>
    private readonly List<Mob> m_mobs;
    /// <summary>
    /// Level for which m_mobDefs was last filtered; a different level makes GetMobIncidence rebuild
    /// the cache.
    /// </summary>
    private int m_mobLevel;
    /// <summary>
    /// Level used for the m_gachaMobDefs cache; together with m_themes it decides when that cache
    /// is rebuilt.
    /// </summary>
    private int m_gachaMobLevel;
    private ThemeDef[] m_themes = new ThemeDef[0];
    private MobDef[] m_mobDefs = new MobDef[0];
    private MobDef[] m_gachaMobDefs = new MobDef[0];

    /// <summary>
    /// Regular mob cap taken from the LevelDef for the current population on each tick that reaches
    /// that step; zero disables regular spawning and regular trimming.
    /// </summary>
    private int m_currentMaxMobCount;

    /// <summary>
    /// The single mob under construction; its start time in m_initMobTime also identifies which
    /// InitMob call a callback belongs to.
    /// </summary>
    private Mob m_initingMob;
    private float m_initMobTime = 0.0f;

    /// <summary>
    /// Starts with an empty handler so OnEvent can be invoked without a null check.
    /// </summary>
    public event System.Action<MobEvent> OnEvent = x => { };

    public Locker locker = new Locker();
    Locker ILockable.locker { get { return locker; } }

    public Mob MobPrefab { get { return m_mobPrefab; } }

    public Shader DefaultShader { get { return defaultShader; } }
    public Shader AttackerShader { get { return attackerShader; } }

    public MobController()
    {
        m_mobs = new List<Mob>();
    }

    private static readonly Logger logger = new Logger("mob");

    public void Emit(Mob mob, MobEvent.Type type)
    {
        OnEvent(new MobEvent() { mob = mob, type = type });
    }

    public IEnumerable<Mob> mobs
    {
        get { return m_mobs; }
    }

    public void AddMob(List<MobDef> mobdefs, BuildingModel building, MissionModel mission = null)
    {
        StartCoroutine(Add(mobdefs, building, mission));
    }

    public void AddMobForGacha(MobDef def, System.Action<Mob> onComplete)
    {
        InitMobForGacha(def, onComplete);
    }

    /// <summary>
    /// DESTROY is emitted before the list check, so listeners are told even for an untracked mob,
    /// but only a tracked mob is destroyed.
    /// </summary>
    public void RemoveMob(Mob mob, bool immediate = false)
    {
        Emit(mob, MobEvent.Type.DESTROY);
        if (m_mobs.Remove(mob))
        {
            mob.Destroy(immediate);
        }
    }

    public void RemoveAllMissionMob()
    {
        // Copied to an array because RemoveMob changes m_mobs while looping.
        var mobs = m_mobs.Where(x => x.mob.mission != null).ToArray();
        foreach (var mob in mobs)
        {
            RemoveMob(mob, true);
        }
    }

    public void RemoveAllMob()
    {
        // Each RemoveMob takes the last tracked mob out of the list, so the loop ends once the
        // list is empty.
        while (m_mobs.Count > 0)
        {
            RemoveMob(m_mobs[m_mobs.Count - 1]);
        }

        // The pending mob is not in m_mobs, so it is destroyed here; clearing the reference makes
        // its pending callback do nothing.
        if (m_initingMob != null)
        {
            Destroy(m_initingMob.gameObject);
            m_initingMob = null;
        }
    }

    public void ShowAllMob()
    {
        foreach (var mob in m_mobs.Where(t => t != null))
        {
            mob.Show();
        }

        m_isHideMobs = false;
    }

    public void HideAllMob()
    {
        foreach (var mob in m_mobs.Where(t => t != null))
        {
            mob.Hide();
        }

        m_isHideMobs = true;
    }

    public void CloseMobMessage()
    {
        var mobs = m_mobs.ToArray();
        foreach (var mob in mobs)
        {
            if (mob.mobMessage != null)
            {
                mob.mobMessage.OnClose(false);
            }
        }
    }

    public IEnumerable<IMobPath> GetClosedPath()
    {
        return m_mobs.Select(mob => mob.CurrentPath).Where(p => p != null);
    }

    public int GetMobMessageCount()
    {
        return m_mobs.Count(x => x.message != null && x.message.showBalloon);
    }

    public IEnumerable<Mob> GetStatyingMob(BuildingModel building)
    {
        return mobs.Where(mob => mob.IsStaying(building));
    }

    /// <summary>
    /// Filtered gacha definitions are cached and rebuilt when the level or the ordered list of
    /// gacha themes changes. Candidates must be in a current zone and not already shown by a
    /// tracked mob. The result is null when none qualify.
    /// </summary>
    private MobDef GetGachaMobIncidence(UserModel user, bool friend, int levelId)
    {
        var themes = user.buildings.themeCounter.themes.Where(x => x.isGachaTheme).ToArray();
        if (levelId != m_gachaMobLevel || !themes.SequenceEqual(m_themes))
        {
            m_gachaMobDefs = Def<MobDef>.GetAll()
                .Where(x => x.appearLevel > 0 && x.appearLevel <= levelId && themes.Contains(x.theme)).ToArray();
            m_gachaMobLevel = levelId;
            m_themes = themes;
        }

        var zones = MobDef.GetCurrentZone();

        var cands = m_gachaMobDefs.Where(m => zones.Contains(m.zone)).Where(m => m_mobs.All(x => x.def != m)).ToArray();

        return cands.Length > 0 ? cands.Choose() : null;
    }

    private MobDef GetMobIncidence(bool friend, int levelId)
    {
        // A zero cap returns before the capture roll, so no capture count is consumed.
        if (m_currentMaxMobCount == 0) return null;

        // Mobs of running capture events take priority
        var captureMob = GetCaptureEventMobIncidence();
        if (captureMob != null) return captureMob;

        if (levelId != m_mobLevel)
        {
            m_mobDefs = Def<MobDef>.GetAll()
                .Where(x => x.appearLevel > 0 && x.appearLevel <= levelId && !x.theme.isGachaTheme).ToArray();
            m_mobLevel = levelId;
        }

        var zones = MobDef.GetCurrentZone();
        var cands = m_mobDefs.Where(m => zones.Contains(m.zone)).Where(m => m_mobs.All(x => x.def != m)).ToArray();
        return cands.Length > 0 ? cands.Choose() : null;
    }

    /// <summary>
    /// Rolls a value from 0 to 10000 and adds up target rates across all capture events that still
    /// have quota, returning the first target whose running total reaches the roll and counting it
    /// as captured. Example: rates 300 and 700 with a roll of 850 skip the first (300) and return
    /// the second (1000). If the total stays below the roll, the result is null.
    /// </summary>
    private MobDef GetCaptureEventMobIncidence()
    {
        var rate = 0;
        var randomValue = UnityEngine.Random.value * 10000;
        var captureEvents = Session.current.events.GetCurrentEvents().OfType<CaptureEventModel>().Where(e => e.captureMaxNum > e.capteredNum);
        foreach (var captureEvent in captureEvents)
        {
            foreach (var target in captureEvent.targets)
            {
                rate += target.rate;
                if (rate < randomValue) continue;
                captureEvent.capteredNum += 1;
                return target.mob;
            }
        }
        return null;
    }

    private IEnumerable<MissionModel> GetMobMission(UserModel user)
    {
        // Yields nothing while any tracked mob carries a mission, so this path never adds a second
        // mission mob.
        if (user == null || user.missions == null) yield break;
        if (m_mobs.Any(x => x.mob.mission != null)) yield break;

        foreach (var mission in user.missions.GetNewMobMissions())
        {
            yield return mission;
        }
    }


    private bool isIniting
    {
        // True only while a mob is pending and started less than InitMobTimeout ago; an older
        // pending mob no longer blocks spawning.
        get { return m_initingMob != null && Time.realtimeSinceStartup - m_initMobTime < InitMobTimeout; }
    }

    IEnumerator Add(IEnumerable<MobDef> mobdefs, BuildingModel building, MissionModel mission)
    {
        // Non-mission definitions come first in random order, then mission ones; i is the position
        // after this ordering and becomes the mob's index.
        var defs = mobdefs
            .OrderBy(m => m.type == MobType.MISSION ? 1 : 0)
            .ThenBy(_ => UnityEngine.Random.value)
            .Select((d, i) => new { d, i });
        foreach (var def in defs)
        {
            // At most one regular mob is removed per step, and only one with no mission and a
            // duration above 30; if none qualifies, spawning still goes ahead.
            if (m_currentMaxMobCount > 0 && m_mobs.Count(m => !m.def.isGachaMob) >= m_currentMaxMobCount)
            {
                var mob = m_mobs.FirstOrDefault(x => x.mission == null && x.duration > 30f && !x.def.isGachaMob);
                if (mob != null)
                {
                    RemoveMob(mob, false);
                }
            }

            if (m_mobs.Count(m => m.def.isGachaMob) >= MaxGachaMobCount)
            {
                var mob = m_mobs.FirstOrDefault(x => x.mission == null && x.duration > 30f && x.def.isGachaMob);
                if (mob != null)
                {
                    RemoveMob(mob, false);
                }
            }

            // A pending initialization ends the whole batch instead of waiting for it.
            if (isIniting) yield break;

            InitMob(def.d, def.i, mission, building);

            yield return new WaitForSeconds(1.0f);

            // After the one-second pause, a pending mob older than the timeout is destroyed so
            // later steps are not blocked.
            if (m_initMobTime + InitMobTimeout < Time.realtimeSinceStartup)
            {
                if (m_initingMob != null)
                {
                    Destroy(m_initingMob.gameObject);
                    m_initingMob = null;
                }
            }
        }
    }

    protected void InvokeUpdate()
    {
        // While the locker is held, the tick does no trimming or spawning.
        if (locker.isLocked) return;
        var mobCount = mobs.Count(m => !m.def.isGachaMob);
        var gachaMobCount = mobs.Count(m => m.def.isGachaMob);
        if (m_currentMaxMobCount > 0 && mobCount >= m_currentMaxMobCount)
        {
            var mob = mobs.FirstOrDefault(x => x.mission == null && x.duration > 30f && !x.def.isGachaMob);
            if (mob != null)
            {
                RemoveMob(mob, false);
            }
        }

        if (gachaMobCount >= MaxGachaMobCount)
        {
            var mob = mobs.FirstOrDefault(x => x.mission == null && x.duration > 30f && x.def.isGachaMob);
            if (mob != null)
            {
                RemoveMob(mob, false);
            }
        }

        if (isIniting) return;
        if (GridFacade.Instance.session == null) return;
        UserModel user = GridFacade.Instance.currentUser;
        if (user.isInTutorial) return;
        LevelDef levelDef = LevelDef.GetByValue(user.population.currentPeople);
        if (levelDef == null) return;
        // The cap is refreshed before the rival and multi check, so it stays current in those
        // views even though they spawn nothing.
        m_currentMaxMobCount = levelDef.mobCount;

        if (GridFacade.Instance.session.isRivalCity || GridFacade.Instance.session.isMulti) return;

        // The hunt helper logic runs only when VersionContext reports compatibility with 108.
        if (VersionContext.IsCompatibleWith(108))
        {
            var helpDef = ConstantsDef.Instance.huntHelpMob;
            if (Session.current.isMyCity && Session.current.reservedHunt != null && !Session.current.reservedHunt.isOpen && helpDef != null)
            {
                // Spawn the hunt assist mob while the hunt is valid, remove it once expired
                if (m_mobs.All(x => x.def.id != helpDef.id))
                {
                    if (!Session.current.reservedHunt.isExpired)
                    {
                        InitMob(helpDef, 0, null, user.buildings.GetHead().FirstOrDefault());
                        return;
                    }
                }
                else
                {
                    if (Session.current.reservedHunt.isExpired)
                    {
                        var mob = m_mobs.FirstOrDefault(x => x.def.id == helpDef.id);
                        RemoveMob(mob, false);
                    }
                }
            }

            if (Session.current.reservedHunt == null)
            {
                // With no reserved hunt, any helper mob still present is removed.
                var targetMob = helpDef == null ? null : m_mobs.FirstOrDefault(x => x.def.id == helpDef.id);
                RemoveMob(targetMob, false);
            }
        }

        if (user.missions != null && GridFacade.Instance.session.isMyCity)
        {
            // A cleared-mission mob already on screen is left alone; otherwise the first cleared
            // mission replaces all mission mobs with its own mob, or GetPenny when the mission has
            // none.
            var mob = m_mobs.FirstOrDefault(x => x.mob.mission != null && x.mob.mission.isClear);
            if (mob == null)
            {
                var mission = user.missions.GetClearedMobMission().FirstOrDefault();
                if (mission != null)
                {
                    RemoveAllMissionMob();
                    var mobdef = mission.def.mob ?? MobDef.GetPenny();
                    InitMob(mobdef, 0, mission);
                    return;
                }
            }

            // Only a mission whose definition is a mob mission gets its mob spawned here.
            var notClearMobMission = GetMobMission(user).FirstOrDefault();
            if (notClearMobMission != null && notClearMobMission.def.IsMobMission)
            {
                InitMob(notClearMobMission.def.mob, 0, notClearMobMission);
                return;
            }
        }
        var friend = GridFacade.Instance.session.isFriendView;
        // Gacha spawning is tried before regular spawning, and each tick starts at most one new
        // mob.
        if (gachaMobCount < MaxGachaMobCount)
        {
            var def = GetGachaMobIncidence(user, friend, levelDef.id);
            if (def != null)
            {
                InitMob(def, 0, null);
                return;
            }
        }
        if (mobCount < m_currentMaxMobCount)
        {
            var def = GetMobIncidence(friend, levelDef.id);

            if (def != null)
            {
                InitMob(def, 0);
            }
        }
    }

    private void InitMob(MobDef def, int index, MissionModel mission = null, BuildingModel building = null)
    {
        // An existing HUMAN mob with the same definition is removed first, unless the mission is a
        // DummyMissionModel.
        var mob = mobs.FirstOrDefault(x => x.def == def && x.def.type == MobType.HUMAN);
        if (mob != null)
        {
            if (!(mission is DummyMissionModel))
            {
                RemoveMob(mob, true);
            }
        }

        if (m_initingMob != null)
        {
            Destroy(m_initingMob.gameObject);
        }

        UserModel user = GridFacade.Instance.currentUser;
        // Building choice: for missions with a ReleaseObstacleCondition, the first head building;
        // otherwise the mission's target building; failing both, a random owned coin or people
        // supplier. If none is found, nothing spawns.
        if (building == null && mission != null)
        {
            if (mission.def.completeConditions.Any(x => x is ReleaseObstacleCondition))
            {
                building = user.buildings.GetHead().FirstOrDefault();
            }
            else
            {
                building = mission.GetTargetBuilding(user);
            }
        }
        if (building == null) building = GridFacade.Instance.session.buildings.Own(user).Where(x => x.IsCoinSupplier() || x.IsPeopleSupplier()).Choose();
        if (building == null) return;

        // Spawning also requires the CREATE_MOB feature to be available.
        if (!GridFacade.Instance.features[FeatureType.CREATE_MOB].isAvailable) return;

        m_initingMob = m_mobPrefab.Instantiate();
        // Created inactive and parented under this controller before initialization.
        m_initingMob.gameObject.SetActive(false);
        m_initingMob.transform.parent = this.transform;

        m_initMobTime = Time.realtimeSinceStartup;

        // Local copy captured by the callback, so it can tell whether m_initMobTime has changed
        // since this call.
        var initTime = m_initMobTime;

        m_initingMob.Initialize(def, building, mission, index, _ =>
        {
            if (m_initingMob != null)
            {
                // On success with an unchanged start time, the mob is placed at the building's
                // world position, set moving, hidden if needed and tracked. Otherwise it is
                // destroyed. In both cases the pending slot is cleared.
                if (_ && initTime.Equals(m_initMobTime))
                {
                    m_initingMob.transform.localPosition = GridFacade.GridToWorld(building.pos);
                    m_initingMob.Move();
                    if (m_isHideMobs)
                    {
                        m_initingMob.Hide();
                    }
                    m_mobs.Add(m_initingMob);
                }
                else
                {
                    Destroy(m_initingMob.gameObject);
                }

                m_initingMob = null;
            }
        });
    }

    /// <summary>
    /// Gacha display mobs bypass m_mobs and the caps; onComplete receives the mob whatever the
    /// initialization flag reports.
    /// </summary>
    private void InitMobForGacha(MobDef def, System.Action<Mob> onComplete)
    {
        var mob = m_mobPrefab.Instantiate();
        mob.gameObject.SetActive(false);
        mob.transform.parent = this.transform;

        mob.InitializeForGacha(def, init =>
        {
            onComplete(mob);
        });
    }

    /// <summary>
    /// Returns an inactive mob parented here but not tracked in m_mobs.
    /// </summary>
    public Mob CreateMobForHunt()
    {
        var mob = m_mobPrefab.Instantiate();
        mob.gameObject.SetActive(false);
        mob.transform.parent = this.transform;
        return mob;
    }

    public void GetAnimalTapReward(Mob mob, System.Action<ItemReward, AssetHolder, bool> onFinish)
    {
        HttpManager.I.MessageReward(mob.message.model.id, Session.current.isMulti, responseModel =>
        {
            var user = GridFacade.Instance.loginUser;
            foreach (var reward in responseModel.rewards)
            {
                var itemReward = reward as ItemReward;
                if (itemReward != null)
                {
                    // canGet is computed before Apply, so it reflects whether the items fit before
                    // they are added.
                    var canGet = user.items.Addable(itemReward.item, (uint)itemReward.GetAmount(user));
                    reward.Apply(user);
                    // When the response carries events, the mob is removed and onFinish is not
                    // called for that reward; otherwise the icon is loaded and passed to onFinish.
                    if (responseModel.events.IsNullOrEmpty())
                    {
                        AssetLoader.Instance.LoadAsset(itemReward.item.icon.location, x => onFinish(itemReward, x, canGet));
                    }
                    else
                    {
                        RemoveMob(mob);
                    }
                }
            }
            // Events run after all rewards are applied, followed by the social tap notification.
            foreach (var data in responseModel.events)
            {
                data.Invoke(user);
            }
            SocialMobRewardNotifyActionExtensions.SocialMobTapNotify(user, mob.def, responseModel.rewards);
        });
    }

    protected void Start()
    {
        this.OnEvent += GridFacade.Instance.HandleMobOnEvent;
        // Unity calls InvokeUpdate by name, first at once and then every 3.31 seconds.
        InvokeRepeating("InvokeUpdate", 0, 3.31f);
    }

    /// <summary>
    /// Payload raised through OnEvent, pairing a mob with what happened to it.
    /// </summary>
    public class MobEvent
    {
        public Mob mob;
        public Type type;

        public enum Type
        {
            OPEN_BALLOON = 0,
            CLOSE_BALLOON = 1,
            TAP = 2,
            RECOVER_STALL = 3,
            TRAVEL = 4,
            DESTROY = 5,
            HUNT_HELP = 6,
            CHALLENGE = 7,
        }
    }
}
