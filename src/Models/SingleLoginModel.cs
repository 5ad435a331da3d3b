/*
 * Login reply that fills the PlayingLoginModel members from serialized fields: missions, scene
 * references, locked UI elements, opening instructions and news id. It also carries achievements,
 * the play-day count, the share reward, attacked buildings, the shield, mission conditions, the
 * mail flag and login events. Most members are read-only getters. hasMail has a setter, and
 * SetInsufficients, SetInstructions and SetShield replace their values after loading.
 */
using UnityEngine;
using System.Collections.Generic;

/************************************************************
/// リージョン確定時に受け取るユーザー情報
************************************************************/

namespace President.Models
{
    // モデル定義
    public class SingleLoginModel : PlayingLoginModel
    {
        [SerializableField("missions")]
        protected Missions m_missions;

        [SerializableField("scenes")]
        protected List<Def<Defs.SceneDef>.Ref> m_sceneIds;

        [SerializableField("locks")]
        protected List<GameUIElement.Behaviour> m_lockUIs;

        /// <summary>
        /// Marked Optional; instructions below returns null when this reference is null.
        /// </summary>
        [Optional]
        [SerializableField("instructions", "初回演出のInstructions")]
        protected SerializableAsset<President.Tutorial.Instructions>.Ref m_instructions;

        [SerializableField("achievements", "達成済みachievement")]
        [Optional]
        protected List<AchievementModel> m_completeAchievements;

        [SerializableField("newsId")]
        protected XorInt m_newsId;

        [SerializableField("totalPlayDayCount")]
        protected XorInt m_totalPlayDayCount;

        [SerializableField("shareReward")]
        [Optional]
        protected ShareScreenShotModel m_shareRewardModel;

        [Optional]
        [SerializableField("attackedBuildings")]
        protected List<CollectionManager<BuildingModel>.Ref> m_attackedBuildings;

        [SerializableField("shield")]
        protected UserShield m_shield;

        [TemporaryOptional]
        [SerializableField("mission")]
        protected MissionExtraConditions m_missionExtraConditions;

        [TemporaryOptional]
        [SerializableField("hasMail")]
        protected bool m_hasMail;

        /// <summary>
        /// Initialised to an empty list, so a model built by either constructor returns an empty
        /// events list rather than null unless loading replaces it.
        /// </summary>
        [SerializableField("loginEvents", "ログイン時に開始するイベント")]
        [Optional]
        protected List<EventType> m_events = new List<EventType>();

        public SingleLoginModel()
        {
        }

        public SingleLoginModel(UserModel user, AreaModel area)
        {
        }

        public override InsufficientResources insufficients
        {
            get
            {
                // Comes from the private field declared below, which has no SerializableField
                // attribute, so it changes only through SetInsufficients.
                return m_insufficients;
            }
        }

        public void SetInsufficients(InsufficientResources insufficients)
        {
            // A null argument is ignored and the previous value is kept. The field starts as an
            // empty InsufficientResources, so insufficients never returns null.
            if (insufficients != null)
            {
                m_insufficients = insufficients;
                m_insufficients.Dump();
            }
        }

        private InsufficientResources m_insufficients = new InsufficientResources();

        public override Missions missions
        {
            get
            {
                return m_missions;
            }
        }

        public override List<Def<Defs.SceneDef>.Ref> scenes
        {
            get
            {
                return m_sceneIds;
            }
        }

        public override List<GameUIElement.Behaviour> lockUIs
        {
            get
            {
                return m_lockUIs;
            }
        }

        public override President.Tutorial.Instructions instructions
        {
            get
            {
                // Unwraps the asset reference; a missing reference gives null instead of throwing.
                return m_instructions != null ? m_instructions.value : null;
            }
        }

        public List<AchievementModel> completeAchievements
        {
            get
            {
                return m_completeAchievements;
            }
        }

        public override int newsId
        {
            get
            {
                return m_newsId;
            }
        }

        public int totalPlayDayCount
        {
            get
            {
                return m_totalPlayDayCount;
            }
        }

        public ShareScreenShotModel shareRewardModel
        {
            get
            {
                return m_shareRewardModel;
            }
        }

        public List<CollectionManager<BuildingModel>.Ref> attackedBuildings
        {
            get
            {
                return m_attackedBuildings;
            }
        }

        public UserShield shield
        {
            get
            {
                return m_shield;
            }
        }

        public MissionExtraConditions missionExtraConditions
        {
            get
            {
                return m_missionExtraConditions;
            }
        }

        public bool hasMail
        {
            get
            {
                return m_hasMail;
            }

            set
            {
                m_hasMail = value;
            }
        }

        public List<EventType> events
        {
            get
            {
                return m_events;
            }
        }

        public void SetInstructions(SerializableAsset<Tutorial.Instructions>.Ref instructions)
        {
            // Replaces the reference, so the next read of instructions resolves the new asset;
            // passing null makes instructions return null.
            m_instructions = instructions;
        }

        public void SetShield(UserShield shield)
        {
            // Stores the argument as given, including null, unlike SetInsufficients.
            m_shield = shield;
        }

        /// <summary>
        /// Members carry the explicit numbers 1 and 2. No member has the value 0, so
        /// default(EventType) matches neither of them.
        /// </summary>
        public enum EventType
        {
            REQUEST_SHOW_ATTACK_LOG = 1,
            REQUEST_SHOW_RANKING = 2,
        }
    }
}
