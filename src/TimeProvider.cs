using UnityEngine;
using System;
using System.Collections.Generic;

namespace President {
    /// <summary>
    /// The game clock. The scene's TimeProvider is the authorized clock: it runs from the last
    /// server time, scaled by timeScale. Code that replays or stages time pushes another provider
    /// with SetDefaultProvider and pops it with UnsetDefaultProvider; TimeProvider.time reads the
    /// provider on top.
    /// </summary>
    public class TimeProvider : SingletonBehaviour<TimeProvider>, ITimeProvider {
        static readonly Stack<ITimeProvider> s_providers = new Stack<ITimeProvider>();

        bool m_valid;
        // The clock reads m_baseTime at m_baseRealtime and runs from there at timeScale.
        DateTime m_baseTime = DateTime.UtcNow;
        float m_baseRealtime = Time.realtimeSinceStartup;
        float m_timeScale = 1.0f;

        /// <summary>
        /// The provider on top of the stack, or the authorized clock when none is pushed.
        /// </summary>
        public static ITimeProvider defaultProvider {
            get { return s_providers.Count > 0 ? s_providers.Peek() : authorizedProvider; }
        }

        public static ITimeProvider authorizedProvider {
            get { return Instance; }
        }

        public static DateTime time {
            get { return defaultProvider.GetTime(); }
        }

        public static void SetDefaultProvider(ITimeProvider provider) {
            s_providers.Push(provider);
        }

        /// <summary>
        /// Pops the provider pushed last; with none pushed it does nothing.
        /// </summary>
        public static void UnsetDefaultProvider() {
            if (s_providers.Count > 0) {
                s_providers.Pop();
            }
        }

        /// <summary>
        /// Changing the scale keeps the current reading; only the time from now on runs faster or
        /// slower.
        /// </summary>
        public float timeScale {
            get { return m_timeScale; }
            set {
                Rebase(GetTime());
                m_timeScale = value;
            }
        }

        /// <summary>
        /// False until a server time has been received; until then the device clock is read.
        /// </summary>
        public bool isValid {
            get { return m_valid; }
        }

        public DateTime GetTime() {
            double elapsed = (Time.realtimeSinceStartup - m_baseRealtime) * (double)m_timeScale;
            return m_baseTime.AddSeconds(elapsed);
        }

        /// <summary>
        /// Once the clock is valid, a server time behind the clock is refused, so game time never
        /// runs backwards.
        /// </summary>
        public void SetAuthorizedTime(DateTime time) {
            if (m_valid && time < GetTime()) {
                return;
            }
            ForceSetAuthorizedTime(time);
        }

        public void ForceSetAuthorizedTime(DateTime time) {
            Rebase(time);
            m_valid = true;
        }

        void Rebase(DateTime time) {
            m_baseTime = time;
            m_baseRealtime = Time.realtimeSinceStartup;
        }
    }
}
