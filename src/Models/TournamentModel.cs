/*
 * Describes a match format loaded from serialized data and exposes it through read-only accessors.
 * The data covers player count, team flag, starting coin, timings, rewards, practice and AI
 * settings, and a minimum compatible version. Extension methods classify a tournament by player
 * count and team flag, and detect friend matches by a non-empty party number.
 * TournamentStatusModel is a separate serialized wrapper around a status value.
 */
namespace President.Models
{
    using UnityEngine;
    using System;

    public interface IHasCompatibleVersion
    {
        int compatibleVersion { get; }
    }

    public class TournamentModel : IHasCompatibleVersion
    {
        [SerializableField("id")]
        XorInt m_id;
        [SerializableField("name", "名前")]
        protected string m_name;
        [SerializableField("capacity", "マッチング人数")]
        protected XorInt m_maxPlayers;
        [SerializableField("isTeam", "チームマッチかどうか"), Optional]
        protected bool m_isTeam = false;
        [SerializableField("description", "説明")]
        protected string m_description;
        [SerializableField("coin", "軍資金")]
        protected XorInt m_coin;
        [SerializableField("standbyTime", "待機時間")]
        protected TimeSpan m_standbyTime;
        [SerializableField("time", "制限時間")]
        protected TimeSpan m_time;
        [SerializableField("timeScale", "進捗速度")]
        protected XorInt m_timeScale;
        [SerializableField("saftySize", "不可侵エリア")]
        protected XorInt m_saftySize;
        [SerializableField("fileName"), TemporaryOptional]
        protected string m_fileName;
        [SerializableField("startAt"), Optional]
        DateTime m_startAt;
        [SerializableField("endAt"), Optional]
        DateTime m_endAt;
        [SerializableField("partyNumber"), Optional]
        string m_partyNumber;
        [SerializableField("instruction"), Optional]
        string m_instructionKey;
        [SerializableField("rewards", "報酬"),]
        BattleRewardModel[] m_rewards;
        [SerializableField("friendMatchRewards", "友達とのマッチング時の報酬"), Optional]
        BattleRewardModel[] m_friendMatchRewards;
        /// <summary>
        /// Serialized under the key isAI but exposed as isPractice.
        /// </summary>
        [SerializableField("isAI"), Optional]
        bool m_isPractice;
        [SerializableField("AIType"), Optional]
        int m_AIType;
        /// <summary>
        /// Starts at 1, which is the value reported unless deserialization sets another.
        /// </summary>
        [SerializableField("acv", "最低限必要なバージョン"), TemporaryOptional]
        XorInt m_compatibleVersion = 1;

        public TournamentModel()
        {
        }

        #region Accessor

        public int id { get { return m_id; } }
        public string name { get { return m_name; } }
        public int maxPlayers { get { return m_maxPlayers; } }
        public bool isTeam { get { return m_isTeam; } }
        public string description { get { return m_description; } }
        public int coin { get { return m_coin; } }
        public TimeSpan standbyTime { get { return m_standbyTime; } }
        public TimeSpan time { get { return m_time; } }
        public int timeScale { get { return m_timeScale; } }
        public int saftySize { get { return m_saftySize; } }
        public string fileName { get { return m_fileName; } }
        public DateTime startAt { get { return m_startAt; } }
        public DateTime endAt { get { return m_endAt; } }
        public string partyNumber { get { return m_partyNumber; } }
        public string instructionKey { get { return m_instructionKey; } }
        public BattleRewardModel[] rewards { get { return m_rewards; } }
        public BattleRewardModel[] friendMatchRewards { get { return m_friendMatchRewards; } }
        public bool isPractice { get { return m_isPractice; } }
        public int AIType{ get { return m_AIType; } }
        public int compatibleVersion{ get { return m_compatibleVersion; } }

        #endregion
    }

    public static class TournamentModelExtensions
    {
        /// <summary>
        /// Null-safe like the other checks. Is1on1 looks only at the player count, so any
        /// two-player tournament matches regardless of isTeam.
        /// </summary>
        public static bool Is1on1( this TournamentModel model )
        {
            if ( model == null ) return false;
            return model.maxPlayers == 2;
        }
        public static bool Is3on3( this TournamentModel model )
        {
            if ( model == null ) return false;
            // Team formats need both the count and isTeam; e.g. six players with isTeam false
            // matches neither Is3on3 nor Is1on1.
            return model.maxPlayers == 6 && model.isTeam;
        }
        public static bool Is2on2( this TournamentModel model )
        {
            if ( model == null ) return false;
            return model.maxPlayers == 4 && model.isTeam;
        }
        public static bool IsFriendMatch( this TournamentModel model )
        {
            if ( model == null ) return false;
            // Friend matches are recognised only by a non-empty partyNumber; null and empty both
            // count as no party.
            return !string.IsNullOrEmpty(model.partyNumber);
        }
    }


    /// <summary>
    /// Marked Obsolete, so every use raises a compiler warning; it carries only a deserialized
    /// status.
    /// </summary>
    [Obsolete()]
    public class TournamentStatusModel : ModelBase, IHasHash
    {
        [SerializableField("status")]
        TournamentStatusType m_status;

        public TournamentStatusModel() { }

        #region Accessors

        public TournamentStatusType status
        {
            get{ return m_status; }
        }

        #endregion
    }
}
