/*
 * Holds a player as shown at the finish: id, name, population, coin, an optional area id and
 * passport, and follow flags in both directions. It is filled either from serialized data or by
 * copying from a UserModel, and it implements the minimal user and relationship interfaces.
 */
using President.Networking;
using System;

namespace President.Models {
    public class FinishPlayerModel : IMinimumUserModel, IUserRelationshipModel {
        [SerializableField("id", "ユーザーのID")]
        protected XorInt m_id;
        public int id { get { return m_id; } set { this.m_id = value; } }

        [SerializableField("name", "ユーザーの名前")]
        protected String m_name;
        public string name { get { return m_name; } set { this.m_name = value; } }

        [SerializableField("people", "人口")]
        protected XorInt m_people;
        public int people { get { return m_people; } set { this.m_people = value; } }

        [SerializableField("coin", "コイン")]
        protected XorInt m_coin;
        public int coin { get { return m_coin; } set { this.m_coin = value; } }

        /// <summary>
        /// Always 0; this model carries no experience value.
        /// </summary>
        public int experience { get { return 0; } }

        [SerializableField("areaId", "areaId"), Optional]
        protected XorInt m_areaId;
        /// <summary>
        /// The int is cast to XorInt before it is stored.
        /// </summary>
        public int areaId { get { return m_areaId; } set { this.m_areaId = (XorInt)value; } }

        [SerializableField("passport","パスポート"), Optional]
        protected PassportModel m_passport;
        public PassportModel passport { get { return m_passport; } set { m_passport = value; } }

        [SerializableField("follow", "ユーザ　が　フォローしているかどうか"), Optional]
        protected bool m_follow;
        public bool follow { get { return m_follow; } set { this.m_follow = value; } }

        [SerializableField("follower", "ユーザ　を　フォローしているかどうか"), Optional]
        protected bool m_follower;
        public bool follower { get { return m_follower; } set { this.m_follower = value; } }

        /// <summary>
        /// Not serialized and not set by either constructor, so it stays null until assigned.
        /// </summary>
        public string region { get; set; }

        /// <summary>
        /// True only when the stored id equals userId.
        /// </summary>
        public bool IsSameUser(int userId) {
            return m_id == userId;
        }

        public FinishPlayerModel() {

        }

        /// <summary>
        /// Copies from user at the moment of the call. people comes from the user's current
        /// population, while areaId stays 0 and region stays null.
        /// </summary>
        public FinishPlayerModel(UserModel user) {
            m_id = user.id;
            m_name = user.name;
            m_people = user.population.currentPeople;
            m_coin = user.coin;
            m_passport = user.passport;
            m_follow = user.follow;
            m_follower = user.follower;
        }
    }
}
