/*
 * Holds a team's serialized id, name, member references and level, and supplies static helpers
 * that report a player's standing per user or per team, depending on Session.current.isTeamMulti.
 * The UserModel overloads branch on that flag. In team mode they cast to IHasTeamId to reach the
 * team aggregates, and the int overloads wrap a raw id in HasTeamId to take the same path. Each
 * team aggregate looks the team up in Session.current.teams, resolves every member reference
 * against the session and sums one stat. It returns -1 when no team matches.
 */
namespace President.Models
{
    using UnityEngine;
    using System.Collections.Generic;
    using Models.Defs;
    using System.Linq;

    
    public interface IHasTeamId
    {
        int teamId { get; }
    }

    public class TeamModel : ILockable, IHasHash, IHasRank, IHasTeamId
    {
        [SerializableField("name")]
        protected TranslateModel m_name;

        /// <summary>
        /// Default 0 equals InvalidTeamId, so a team built with the parameterless constructor
        /// reports the invalid id until one is assigned.
        /// </summary>
        [SerializableField("teamId")]
        protected XorInt m_id = 0;

        [SerializableField("userIds")]
        protected List<Users.Ref> m_users = new List<Users.Ref>();

        [SerializableField("level"), TemporaryOptional]
        protected Def<TeamLevelDef>.Ref m_level = new Def<TeamLevelDef>.Ref( 1);

        int m_rank;
        private Locker m_locker = new Locker();

        /// <summary>
        /// Shared instance from the parameterless constructor: id 0, no users and a null name.
        /// </summary>
        public static readonly TeamModel empty = new TeamModel();
        public static readonly int InvalidTeamId = 0;
        private static Logger s_logger = new Logger("ingame.model.team");

        #region Accessors

        Locker ILockable.locker
        {
            get
            {
                return m_locker;
            }
        }

        int IHasTeamId.teamId{ get{ return id; } }

        string IHasHash.hash
        {
            get{ return id.ToString(); }
        }

        public int id
        {
            get{ return m_id; }
            set{ m_id = value; }
        }

        public List<Users.Ref> users
        {
            get { return m_users; }
        }

        public TeamLevelDef level
        {
            get { return m_level.Value; }
            set { m_level = value.Reference; }
        }

        public string name
        {
            get { return m_name; }
        }

        public Color color
        {
            // Team colour is the building colour of the first listed member; First throws
            // InvalidOperationException when the team has no users.
            get { return Session.current.RetrieveUser(users.First().id).buildingColor.color; }
        }

        public int rank
        {
            get { return m_rank; }
            set
            {
                if (m_rank == value) return;
                m_rank = value;
            }
        }

        #endregion
        public TeamModel()
        {
        }

        public TeamModel(IHasTeamId hasTeam) : this()
        {
            id = hasTeam.teamId;
            // The id text is used for every language, e.g. team 3 gets the name "3".
            m_name = new TranslateModel(id.ToString());
        }

        public void AddUser(UserModel user)
        {
            m_users.Add(user.Reference);
        }

        public static int GetRank(UserModel user)
        {
            // In team mode the rank is the team's summed population rather than the user's own
            // rank.
            if (Session.current.isTeamMulti)
            {
                return GetCurrentPeople(user);
            }
            else
            {
                return user.rank;
            }
        }

        public static LevelDef GetCurrentLevel(UserModel user)
        {
            if (Session.current.isTeamMulti)
            {
                return user.GetTeam().level.ToLevel();
            }
            else
            {
                return user.level;
            }
        }

        public static int GetCurrentPeople(int teamId)
        {
            return GetCurrentPeople(new HasTeamId(teamId) as IHasTeamId);
        }

        public static int GetCurrentCoin(int teamId)
        {
            return GetCurrentCoin(new HasTeamId(teamId) as IHasTeamId);
        }

        public static int GetCurrentArea(int teamId)
        {
            return GetCurrentArea(new HasTeamId(teamId) as IHasTeamId);
        }

        public static int GetCurrentPeople(UserModel user)
        {
            if (Session.current.isTeamMulti)
            {
                // The explicit cast selects the IHasTeamId overload; without it this call would
                // bind back to the UserModel overload and recurse.
                return GetCurrentPeople((IHasTeamId)user);
            }
            else
            {
                return user.population.currentPeople;
            }
        }

        public static int GetCurrentCoin(UserModel user)
        {
            if (Session.current.isTeamMulti)
            {
                return GetCurrentCoin((IHasTeamId)user);
            }
            else
            {
                return user.coin;
            }
        }

        public static int GetCurrentArea(UserModel user)
        {
            if (Session.current.isTeamMulti)
            {
                return GetCurrentArea((IHasTeamId)user);
            }
            else
            {
                return user.area.range.Count;
            }
        }

        /// <summary>
        /// Minimal IHasTeamId carrier so the int overloads can reuse the team lookup.
        /// </summary>
        public class HasTeamId : IHasTeamId
        {
            public HasTeamId( int teamId ) { this.teamId = teamId; }
            public int teamId { get; set; }
        }

        public static int GetCurrentPeople(IHasTeamId hasTeamId)
        {
            var team = Session.current.teams.Get(hasTeamId);
            if (team == null)
            {
                return -1;
            }
            // Select is lazy, so members are resolved against the session only while the loop
            // runs; an empty member list sums to 0.
            var users = team.users.Select(x => x.GetValue(Session.current));
            int result = 0;
            foreach (var user in users)
            {
                result += user.population.currentPeople;
            }
            return result;
        }

        public static int GetCurrentCoin(IHasTeamId hasTeamId)
        {
            var team = Session.current.teams.Get(hasTeamId);
            if (team == null)
            {
                return -1;
            }
            var users = team.users.Select(x => x.GetValue(Session.current));
            int result = 0;
            foreach (var user in users)
            {
                result += user.coin;
            }
            return result;
        }

        public static int GetCurrentArea(IHasTeamId hasTeamId)
        {
            var team = Session.current.teams.Get(hasTeamId);
            if (team == null)
            {
                return -1;
            }
            var users = team.users.Select(x => x.GetValue(Session.current));
            int result = 0;
            foreach (var user in users)
            {
                result += user.area.range.Count;
            }
            return result;
        }

        public static int GetFlagCount(Users.Ref hasTeamId)
        {
            // The team lookup only decides the -1 result; the flag count itself comes from the
            // session's building overview, indexed by the same reference.
            var team = Session.current.teams.Get((IHasTeamId)hasTeamId);
            if (team == null)
            {
                return -1;
            }
            return Session.current.buildings.overview[hasTeamId].flagCount;
        }

        public static string GetTeamName(UserModel user)
        {
            if (Session.current.isTeamMulti)
            {
                // Goes through TranslateModel's implicit string conversion, so the team name
                // follows the current language.
                return Session.current.teams.Get(user).name;
            }
            else
            {
                return user.name;
            }
        }
    }
}
