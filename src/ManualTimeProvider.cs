using System;

namespace President {
    /// <summary>
    /// A clock that stands still at the time it is given; SetTime moves it. Server times go on to
    /// the parent clock, which also answers isValid.
    /// </summary>
    public class ManualTimeProvider : ITimeProvider {
        DateTime m_time;
        readonly ITimeProvider m_parent;

        public ManualTimeProvider(DateTime start, ITimeProvider parent) {
            m_time = start;
            m_parent = parent;
        }

        public void SetTime(DateTime time) {
            m_time = time;
        }

        public DateTime GetTime() {
            return m_time;
        }

        public bool isValid {
            get { return m_parent == null || m_parent.isValid; }
        }

        public void SetAuthorizedTime(DateTime time) {
            if (m_parent != null) {
                m_parent.SetAuthorizedTime(time);
            }
        }

        public void ForceSetAuthorizedTime(DateTime time) {
            if (m_parent != null) {
                m_parent.ForceSetAuthorizedTime(time);
            }
        }
    }
}
