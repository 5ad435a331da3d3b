using UnityEngine;
using System;

namespace President {
    /// <summary>
    /// A clock that starts at the given time and runs with Unity's frame clock (Time.time), so it
    /// follows the engine's time scale; Pause stops it and Resume lets it run on from where it
    /// stopped. Server times go on to the parent clock, which also answers isValid.
    /// </summary>
    public class UnityTimeProvider : ITimeProvider {
        DateTime m_start;
        float m_startedAt;
        bool m_paused;
        readonly ITimeProvider m_parent;

        public UnityTimeProvider(DateTime start, ITimeProvider parent) {
            m_start = start;
            m_startedAt = Time.time;
            m_parent = parent;
        }

        public void Pause() {
            if (m_paused) return;
            m_start = GetTime();
            m_paused = true;
        }

        public void Resume() {
            if (!m_paused) return;
            m_startedAt = Time.time;
            m_paused = false;
        }

        public DateTime GetTime() {
            if (m_paused) {
                return m_start;
            }
            return m_start.AddSeconds(Time.time - m_startedAt);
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
