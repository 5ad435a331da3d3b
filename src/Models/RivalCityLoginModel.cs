/*
 * Carries login data for another user's town during an attack. m_self is the town owner, read from
 * serialized data, while m_user is the acting user, set through SetLoginUser or by subclasses. The
 * prepare and attack durations start at 20 and 30 seconds.
 */
using System;

namespace President.Models
{
    public class RivalCityLoginModel : LoginModel
    {
        [SerializableField("userAttackId", "攻撃ID"), TemporaryOptional]
        private int m_userAttackId = default(int);
        protected UserModel m_user;

        /// <summary>
        /// 街を所有しているユーザ。 【ie.攻撃者or敵】 
        /// </summary>
        [SerializableField("self", "街を所有しているユーザ")]
        protected UserModel m_self;

        /// <summary>
        /// 攻撃準備時間
        /// </summary>
        [SerializableField("prepareTimeDuration", "攻撃準備時間"), TemporaryOptional]
        protected TimeSpan m_prepareDuration = TimeSpan.FromSeconds(20);

        /// <summary>
        /// 攻撃時間
        /// </summary>
        [SerializableField("attackTimeDuration", "攻撃時間"), TemporaryOptional]
        protected TimeSpan m_attackTimeDuration = TimeSpan.FromSeconds(30);

        public RivalCityLoginModel(){}

        public override UserModel user { get { return m_user; } }
        public int userAttackId { get { return m_userAttackId; } }
        public override UserModel self { get { return m_self; } }
        public TimeSpan prepareDuration { get { return m_prepareDuration; } }
        public TimeSpan attackTimeDuration { get { return m_attackTimeDuration; } }

        /// <summary>
        /// Taken from the town owner rather than the environment, so self must be set before this
        /// is read.
        /// </summary>
        public override int compatibleVersion{ get{ return self.compatibleVersion; } }

        public void SetLoginUser( UserModel user )
        {
            // Stores Duplicate(user) rather than the given instance itself.
            m_user = Duplicate( user );
        }
    }
}
