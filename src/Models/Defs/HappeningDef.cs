/*
 * Base class for happening definitions. It keeps the shared data (type, messages, color, effect
 * settings and speed) and the static logic that picks which building a happening strikes. A target
 * search first maps the happening to building types with HappeningTargetDef. It then gathers
 * candidate buildings from the session's type index, filters them through CanTakeHappening, and
 * hands the survivors to UnityUtils.Choose with a Random seeded by the caller. Subclasses supply
 * the completion title and the ability model, and may widen the range or the promotion rules.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Message;

namespace President.Models.Defs
{
    /// <summary>
    /// The "type" entry, read as a string, is the key that tells subclasses apart. Each subclass's
    /// SubClass attribute names its HappeningType value.
    /// </summary>
    [SuperClass(typeof(HappeningType), "type", SuperClass.Type.STRING)]
    public abstract class HappeningDef : Def<HappeningDef>
    {
        private static Logger logger = new Logger("happening");
        
        protected HappeningDef()
        {
        }
        
        [SerializableField("type", "トラブルタイプ(固定Defなのでこれで分岐する)")]
        protected HappeningType m_type ;
        
        [Optional]
        [System.Obsolete()]
        [SerializableField("happeningMobs", "ハプニングによって発生するMob")]
        protected List<HappeningMobModel> m_mobs ;
        
        [SerializableField("badStatusMsg", "発生中に建物バルーンで表示するメッセージ")]
        protected Common_msg m_badStatusMsg ;
        
        [SerializableField("warningMsg")]
        protected Common_msg m_warningMsg ;
        
        [SerializableField("rescuingMsg")]
        protected Common_msg m_rescuingMsg ;
        
        [SerializableField("color", "ハプニング発生中の建物に設定する色")]
        protected ColorModel m_color ;
        
        [SerializableField("transmitEffect", "周辺で同一のエフェクトを再生するフラグ")]
        protected bool m_transmitEffect ;
        
        [SerializableField("resolveSpeed", "単位秒ごとのHP減少速度")]
        protected XorInt m_reserveSpeed ;
        
        [TemporaryOptional]
        [SerializableField("effectFileName", "ハプニングエフェクト")]
        protected TranslateModel m_effectFileName ;
        
        public HappeningType type
        {
            get
            {
                return this.m_type;
            }
        }
        
        public Common_msg badStatusMsg
        {
            get
            {
                return this.m_badStatusMsg;
            }
        }
        
        public Common_msg warningMsg
        {
            get
            {
                return this.m_warningMsg;
            }
        }
        
        public Common_msg rescuingMsg
        {
            get
            {
                return this.m_rescuingMsg;
            }
        }
        
        public Color color
        {
            get
            {
                return this.m_color.color;
            }
        }
        
        public bool transmitEffect
        {
            get
            {
                return this.m_transmitEffect;
            }
        }
        
        public XorInt reserveSpeed
        {
            get
            {
                return this.m_reserveSpeed;
            }
        }
        
        public string effectFileName
        {
            get
            {
                return this.m_effectFileName;
            }
        }
        
        /// <summary>
        /// Prefixes "FX/" to the effect file name: a name of "smoke" gives "FX/smoke".
        /// </summary>
        public string effectFilePath
        {
            get
            {
                return "FX/" + effectFileName;
            }
        }
        
        public abstract string completeTitle
        {
            get ;
        }
        
        public abstract BuildingAbilityModel GetUnsupportAbilityModel(DateTime time, string hash);
        
        /// <summary>
        /// Both promotion flags default to false. With these defaults, CanTakeHappening skips any
        /// building marked toBePromotedOrRemoved and never requires toBePromoted.
        /// </summary>
        public virtual bool availableInPromotion
        {
            get
            {
                return false;
            }
        }
        
        public virtual bool onlyAvailableInPromotion
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Uses First, so it throws InvalidOperationException when no definition has this type. If
        /// several definitions share the type, the first one from GetAll wins. GetByType is the
        /// variant that returns null instead.
        /// </summary>
        public static HappeningDef GetHappening(HappeningType type)
        {
            return Enumerable.First(Enumerable.Where(Def<HappeningDef>.GetAll(), (HappeningDef x) => x.type == type));
        }
        
        /// <summary>
        /// The result is deferred: the filter runs against the current definitions each time it is
        /// enumerated. It keeps the definitions whose target types include the building's type.
        /// </summary>
        public static IEnumerable<HappeningDef> GetTakableHappening(BuildingDef building)
        {
            return Enumerable.Where(Def<HappeningDef>.GetAll(), (HappeningDef x) => Enumerable.Any(HappeningTargetDef.Get(x), (BuildingTypeDef y) => y == building.type));
        }
        
        /// <summary>
        /// A null excepts becomes an empty set here, because CanTakeHappening calls Contains on it.
        /// </summary>
        public static BuildingModel ChooseHappening(Session session, HappeningDef happening, int seed, HashSet<BuildingModel> excepts = null, bool rejectPrevents = false)
        {
            if (excepts == null)
            {
                excepts = new HashSet<BuildingModel>();
            }
            return ChooseHappening(ChooseTargets(session, happening), happening, seed, excepts, rejectPrevents);
        }
        
        private static IEnumerable<BuildingModel> ChooseTargets(Session session, HappeningDef happening)
        {
            var types = HappeningTargetDef.Get(happening);
            // In team play, candidates come from every team opposed to session.self, flattened
            // into one sequence. Otherwise they come only from the session's own user's buildings.
            if (session.isTeamMulti)
            {
                return Enumerable.SelectMany(session.GetOppositeTeams(session.self), (TeamModel x) => session.buildings.teamBuildingTypes[x].Get(types));
            }
            else
            {
                var index = session.buildings.userBuildingTypes[session.self];
                return index.Get(types);
            }
        }
        
        /// <summary>
        /// Unlike the session overload, this one passes excepts through as it is, so it must not be
        /// null. Prevention checks stay off on this path.
        /// </summary>
        public static BuildingModel ChooseHappening(IEnumerable<BuildingModel> buildings, HappeningDef happening, HashSet<BuildingModel> excepts, int seed)
        {
            return ChooseHappening(buildings, happening, seed, excepts, false);
        }
        
        private static BuildingModel ChooseHappening(IEnumerable<BuildingModel> buildings, HappeningDef happening, int seed, HashSet<BuildingModel> excepts, bool rejectPrevents)
        {
            // Every candidate is checked with rejectByRoads set, so a building that is not
            // connected to a road never qualifies from this path.
            var hitBuilding = UnityUtils.Choose(Enumerable.Where(buildings, (BuildingModel x) => CanTakeHappening(happening, x, excepts, rejectPrevents, true)), new System.Random(seed));
            return hitBuilding;
        }
        
        /// <summary>
        /// Returns false at the first failing check and true only if all checks pass. For example,
        /// with availableInPromotion false, a completed, road-connected, owned building that is
        /// toBePromotedOrRemoved is rejected. A happening that sets onlyAvailableInPromotion also
        /// needs toBePromoted to be true.
        /// </summary>
        public static bool CanTakeHappening(HappeningDef happening, BuildingModel building, HashSet<BuildingModel> excepts, bool rejectPrevents, bool rejectByRoads = true)
        {
            if (!(building.completed))
            {
                return false;
            }
            // Buildings whose user id is 0 are never targets.
            if (building.user.id == 0)
            {
                return false;
            }
            if (building.IsLocked())
            {
                return false;
            }
            if (!happening.availableInPromotion && building.toBePromotedOrRemoved)
            {
                return false;
            }
            if (building.hasHappening)
            {
                return false;
            }
            if (rejectByRoads && !building.isConnectedToRoad)
            {
                return false;
            }
            if (building.IsBrokenRestore(false))
            {
                return false;
            }
            if (!HappeningTargetDef.Get(happening).Contains(building.def.type))
            {
                return false;
            }
            if (excepts.Contains(building))
            {
                return false;
            }
            // Prevention against this happening type only counts when rejectPrevents is set.
            if (rejectPrevents && building.InPreventionHappening(happening.type))
            {
                return false;
            }
            if (happening.onlyAvailableInPromotion && !building.toBePromoted)
            {
                return false;
            }
            return true;
        }
        
        public static HappeningDef GetByType(HappeningType type)
        {
            return Enumerable.FirstOrDefault(Def<HappeningDef>.GetAll(), (HappeningDef x) => x.type == type);
        }
        
        public string GetBadStatusString()
        {
            return GameString.GetString(this.badStatusMsg);
        }
        
        public string GetWarningString()
        {
            return GameString.GetString(this.warningMsg);
        }
        
        public string GetRescuingString()
        {
            return GameString.GetString(this.rescuingMsg);
        }
        
        /// <summary>
        /// Formats the id in brackets followed by the type: id 5 of FIRE gives "[5]FIRE".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}]{1}", this.id, this.type);
        }
        
        /// <summary>
        /// Both range bounds are 0 unless a subclass overrides them, as the disease definition does
        /// for the maximum.
        /// </summary>
        public virtual int GetMinRange()
        {
            return 0;
        }
        
        public virtual int GetMaxRange()
        {
            return 0;
        }
    }
}
