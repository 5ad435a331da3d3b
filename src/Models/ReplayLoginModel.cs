/*
 * Holds the recorded actions for replaying an attack, plus the attacker's user id.
 */
using System.Collections.Generic;
using President.Tutorial;

namespace President.Models
{
    public class ReplayLoginModel : RivalCityLoginModel, IDeserializationHandler
    {
        [SerializableField("actions")]
        protected List<PresidentAction> m_actions;

        [SerializableField("attackerUserId")]
        protected int m_attackerUserId;


        public ReplayLoginModel(){}

        public List<PresidentAction> actions { get { return m_actions; } }

        /// <summary>
        /// Sets m_user to Duplicate(m_self) and then overwrites its id with the attacker id, so
        /// m_self must already be deserialized.
        /// </summary>
        public void OnDeserialize()
        {
            m_user = Duplicate(m_self);
            m_user.id = m_attackerUserId;
        }
    }
}
