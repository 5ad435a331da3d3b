/*
 * Describes the login state for a multi-area session, filled by field deserialization on top of
 * PlayingLoginModel. Most getters return the stored field directly, but a few derive a value:
 * buyouts and instructions guard against null, areaGrowings falls back to the area setting, and
 * notification copies the area end time into itself before it is returned. Insufficient-resource
 * data arrives as a raw byte buffer and becomes an object only in OnDeserialize. Missions, scenes
 * and the obsolete fields have no serialization attribute and keep their initial values.
 */
using System;
using System.Collections.Generic;
using President.Tutorial;
using President.Models.Defs;


namespace President.Models
{
    public class MultiLoginModel : PlayingLoginModel, IDeserializationHandler
    {
        [SerializableField("multiAreaId")][TemporaryOptional]
        protected int m_multiAreaId;
        [SerializableField("others")]
        protected List<UserModel> m_otherUsers;
        [SerializableField("buyouts", "支社と買収建物のHashリスト"), Optional]
        protected Buyouts m_buyouts;

        [SerializableField("eventPanel", "イベントパネル"), Optional]
        protected EventPanelDataModel m_eventPanel;

        [SerializableField("instructions", "初回演出のInstructions"), Optional]
        protected SerializableAsset<Instructions>.Ref m_instructions;
        /// <summary>
        /// 開けられる範囲、建設できる範囲の設定モデル
        /// </summary>
        [SerializableField("areaSetting", "エリアの設定")]
        protected AreaSettingModel m_areaSetting;

        [SerializableField("inviolableAreas", "不可侵領域"), Optional]
        protected List<InviolableArea> m_inviolableAreas = new List<InviolableArea>();
        [SerializableField("localNotification", "終了前の通知"), Optional]
        protected MultiLocalNotificationModel m_notification;

        /// <summary>
        /// Not mapped to any serialized key, so its value comes from this initializer.
        /// </summary>
        [Obsolete]
        protected MiniMissions m_miniMissions = new MiniMissions();
        /// <summary>
        /// DEPRECATED
        /// </summary>
        [Obsolete]
        protected List<ChanceEvent> m_chanceEvents = new List<ChanceEvent>();

        /// <summary>
        /// メッセージ一覧
        /// </summary>
        [SerializableField("messages", "ログ"), Optional]
        protected List<LogModel> m_logs = new List<LogModel>();

        public int multiAreaId { get { return m_multiAreaId; } }
        public override List<UserModel> otherUsers { get { return m_otherUsers; } }
        public override MiniMissions miniMissions { get{ return m_miniMissions; } }
        /// <summary>
        /// 陥落済みの支社とエリア化済みの建物
        /// </summary>
        public override List<InviolableArea> inviolableAreas { get { return m_inviolableAreas; } }
        /// <summary>
        /// Never returns null: with no serialized buyouts, each read builds a new empty Buyouts, so
        /// changes made to that result are not kept on the model.
        /// </summary>
        public override Buyouts buyouts { get { return m_buyouts ?? new Buyouts(); } }
        public override EventPanelDataModel eventPanel { get { return m_eventPanel; } }
        /// <summary>
        /// DEPRECATED
        /// </summary>
        public override List<ChanceEvent> chanceEvents {
            get {
                return m_chanceEvents;
            }
        }

        /// <summary>
        /// Unwraps the asset reference, or yields null when no instructions were sent.
        /// </summary>
        public override Instructions instructions { get { return(m_instructions != null) ? m_instructions.value : null; } }
        public override AreaSettingModel areaSetting { get { return m_areaSetting; } }
        public List<LogModel> logs { get { return m_logs; } }
        /// <summary>
        /// エリアの終了通知
        /// </summary>
        public MultiLocalNotificationModel notification {
            // Each read first copies areaSetting.endAt into the notification, so m_areaSetting
            // must be present whenever a notification exists; with no notification it returns null
            // and does not touch the area setting.
            get {
                if( m_notification != null ){
                    m_notification.SetEndTime( m_areaSetting.endAt );
                }
                return m_notification;
            }
        }

        [SerializableField("insufficientResources"), Optional]
        protected Byte[] m_insufficientResourcesBuffer;
        /// <summary>
        /// Starts as an empty object, so insufficients is non-null even without a buffer;
        /// OnDeserialize replaces it when a buffer exists.
        /// </summary>
        InsufficientResources m_insufficientResources = new InsufficientResources();
        public override InsufficientResources insufficients { get { return m_insufficientResources; } }

        [SerializableField("teams"), Optional]
        protected Teams m_teams = new Teams();
        public override Teams teams { get { return m_teams; } }

        [SerializableField("areaGrowings", "不可侵領域"), Optional]
        protected  List<AreaGrowing> m_areaGrowings = new List<AreaGrowing>();
        /// <summary>
        /// Returns the stored list unless it has been set to null, in which case the list from
        /// areaSetting is used.
        /// </summary>
        public override List<AreaGrowing> areaGrowings { get { return (m_areaGrowings!=null)? m_areaGrowings : areaSetting.areaGrowings; } }

        [SerializableField("alreadyFinished"), Optional]
        protected bool m_finished;
        public override bool finished { get { return m_finished; } }

        [SerializableField("lastProgressAt", "最後に途中結果を更新した時刻"), Optional]
        protected DateTime m_lastProgressAt;

        public override System.DateTime lastProgressAt { get { return m_lastProgressAt; } }

        [SerializableField("help"), Optional]
        protected string m_helpPath;
        public string helpPath { get { return m_helpPath; } }

        [SerializableField("reserves"), Optional]
        protected List<Reservation> m_reservations = new List<Reservation>();

        public override List<Reservation> reservations { get { return m_reservations; } }

        /// <summary>
        /// Overrides the environment-based value in PlayingLoginModel with the area setting's
        /// version, so areaSetting must be set before this is read.
        /// </summary>
        public override int compatibleVersion{ get{ return areaSetting.compatibleVersion; } }

        protected Missions m_missions = new Missions(true);

        public override Missions missions{ get{ return m_missions; } }

        protected List<Def<SceneDef>.Ref> m_scenes = new List<Def<SceneDef>.Ref>();

        public override List<Def<SceneDef>.Ref> scenes{ get{ return m_scenes; } }

        public override bool isMulti { get{ return true; } }

        /// <summary>
        /// Decodes the optional byte buffer into InsufficientResources; with no buffer, the empty
        /// default stays. It reads a serialized field, so it has to run after the fields are
        /// filled.
        /// </summary>
        public virtual void OnDeserialize()
        {
            if (m_insufficientResourcesBuffer != null)
                m_insufficientResources = Serializer.Deserialize<InsufficientResources>(m_insufficientResourcesBuffer);
        }
    }
}
