/*
 * Holds a shield's expiry time, which starts at DateTime.MinValue until an expiredAt value is read
 * in.
 */
using System;

namespace President.Models
{
    public class UserShield
    {
        [SerializableField("expiredAt")]
        private DateTime m_expireAt = DateTime.MinValue;


        public UserShield()
        {
        }

        public DateTime expireAt { get { return m_expireAt; } }
    }
}
