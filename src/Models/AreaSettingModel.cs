/*
 * Holds the settings for one play area period: start and end times, a time scale, optional
 * gameplay switches, land growth and price tables, a planning time, a progress interval and a
 * minimum compatible version. The copy constructor takes every setting from an existing instance
 * but replaces the time window, so one set of settings can serve a new period. Each field is
 * exposed through a read-only property, and finishPrepareAt is derived from the start and planning
 * times.
 */
using President.Networking;
using System;
using System.Collections.Generic;

namespace President.Models {
    public class AreaSettingModel : IHasCompatibleVersion {

        [SerializableField("startAt")]
        protected DateTime m_startAt;

        [SerializableField("endAt")]
        protected DateTime m_endAt;

        /// <summary>
        /// Starts at 1; the int literal converts to XorInt implicitly.
        /// </summary>
        [SerializableField("timeScale", "進捗速度")]
        protected XorInt m_timeScale = 1;

        //-------------------
        // PPのオプション
        [Optional, SerializableField("leftBuildingTime")]
        protected TimeSpan m_leftBuildingTime;

        [Optional, SerializableField("dontUseGroundInfo", "川を使わない")]
        protected bool m_dontUseGroundInfo;

        [Optional, SerializableField("teamBattle","チームバトル")]
        protected bool m_teamBattle;

        [Optional, SerializableField("buyableByTeam", "チームの人口でショップが解放される(Falseの場合は個別の人口で解放)")]
        protected bool m_buyableByTeam;

        [SerializableField("extendByCoin", "コイン投入でエリア拡張(Falseの場合は自動拡張)"), Optional]
        protected bool m_extendByCoin;

        [Optional, SerializableField("buyoutByUser", "買収をユーザに紐付ける(Falseの場合は買収を本社/支社に紐付ける)")]
        protected bool m_buyoutByUser;

        [Optional, SerializableField("areaGrowings", "不可侵領域")]
        protected List<AreaGrowing> m_areaGrowings = new List<AreaGrowing>();
        /// <summary>
        /// Returns a new empty list when the field is null, so anything added to that returned list
        /// is not kept.
        /// </summary>
        public List<AreaGrowing> areaGrowings { get { return this.m_areaGrowings != null ? this.m_areaGrowings : new List<AreaGrowing>(); } }

        [SerializableField("areaPrices", "土地拡張に必要な価格のテーブル"), Optional]
        protected List<AreaPrice> m_areaPrices;
        /// <summary>
        /// Uses the same null fallback as areaGrowings.
        /// </summary>
        public List<AreaPrice> areaPrices { get { return this.m_areaPrices != null ? this.m_areaPrices : new List<AreaPrice>(); } }

        [Optional, SerializableField("useChat", "チャットを使う")]
        protected bool m_useChat;

        [SerializableField("planningTime", "作戦タイム")]
        [Optional]
        protected TimeSpan m_planningTime = TimeSpan.Zero;

        [SerializableField("progressDuration", "途中結果を生成する間隔"), Optional]
        protected TimeSpan m_progressDuration = TimeSpan.Zero;

        /// <summary>
        /// Starts at 1 and is exposed as compatibleVersion to meet IHasCompatibleVersion.
        /// </summary>
        [SerializableField("acv", "最低限必要なバージョン"), Optional]
        private XorInt m_compatibleVersion = 1;

        /// <summary>
        /// Leaves both times at the default DateTime; every other field keeps its initializer or
        /// type default.
        /// </summary>
        public AreaSettingModel() {

        }

        /// <summary>
        /// Copies the settings from src. The start time is the given startAt, and the end is that
        /// start plus duration.
        /// </summary>
        public AreaSettingModel(AreaSettingModel src, DateTime startAt, TimeSpan duration) {
            // The start comes from startAt. For example, at 10:00 with a duration of 2h,
            // endAt is 12:00.
            m_startAt = startAt;
            m_endAt = m_startAt + duration;
            // The remaining settings come from src unchanged, so src must not be null.
            m_timeScale = src.timeScale;
            m_leftBuildingTime = src.leftBuildingTime;
            m_dontUseGroundInfo = src.dontUseGroundInfo;
            m_teamBattle = src.teamBattle;
            m_buyableByTeam = src.buyableByTeam;
            m_extendByCoin = src.extendByCoin;
            m_buyoutByUser = src.buyoutByUser;
            // A non-null list is shared with src rather than copied, so editing it through one
            // model changes the other. A null list in src arrives here as a new empty list.
            m_areaGrowings = src.areaGrowings;
            m_areaPrices = src.areaPrices;
            m_useChat = src.useChat;
            m_planningTime = src.planningTime;
            m_progressDuration = src.progressDuration;
            m_compatibleVersion = src.compatibleVersion;
        }

        public int timeScale {
            get {
                return m_timeScale;
            }
        }

        public DateTime startAt {
            get {
                return m_startAt;
            }
        }

        /// <summary>
        /// Planning ends planningTime after startAt. With a 10:00 start and 15 minutes of planning
        /// this is 10:15; with the default zero it equals startAt.
        /// </summary>
        public DateTime finishPrepareAt {
            get {
                return m_startAt + planningTime;
            }
        }

        public DateTime endAt {
            get {
                return m_endAt;
            }
        }

        public TimeSpan leftBuildingTime {
            get {
                return m_leftBuildingTime;
            }
        }

        public bool dontUseGroundInfo {
            get {
                return m_dontUseGroundInfo;
            }
        }

        public bool teamBattle {
            get {
                return m_teamBattle;
            }
        }

        public bool buyableByTeam {
            get {
                return m_buyableByTeam;
            }
        }

        public bool extendByCoin {
            get {
                return m_extendByCoin;
            }
        }

        public bool buyoutByUser {
            get {
                return m_buyoutByUser;
            }
        }

        public bool useChat {
            get {
                return m_useChat;
            }
        }

        public TimeSpan planningTime {
            get {
                return m_planningTime;
            }
        }

        public TimeSpan progressDuration {
            get {
                return m_progressDuration;
            }
        }

        public int compatibleVersion {
            get {
                return m_compatibleVersion;
            }
        }
    }

}
