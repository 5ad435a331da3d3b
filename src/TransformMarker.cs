using System.Collections.Generic;
using UnityEngine;

namespace President {
    /// <summary>
    /// Names a transform so that code elsewhere can find it by key (the tutorial's spotlights and
    /// arrows, the goals of flying icons). Only enabled markers can be found.
    /// </summary>
    public class TransformMarker : MonoBehaviour {
        static Dictionary<string, TransformMarker> s_markers = new Dictionary<string, TransformMarker>();

        [SerializeField]
        string m_key;

        Transform m_transform;

        public Transform myTransform {
            get {
                if (m_transform == null) {
                    m_transform = transform;
                }
                return m_transform;
            }
        }

        /// <summary>
        /// The enabled marker with the key, or null. Of two markers with one key, the one enabled
        /// last is found.
        /// </summary>
        public static TransformMarker Retrieve(string key) {
            TransformMarker marker;
            if (key == null || !s_markers.TryGetValue(key, out marker)) {
                return null;
            }
            // A marker destroyed without being disabled compares equal to null.
            if (marker == null) {
                s_markers.Remove(key);
                return null;
            }
            return marker;
        }

        void OnEnable() {
            if (!string.IsNullOrEmpty(m_key)) {
                s_markers[m_key] = this;
            }
        }

        void OnDisable() {
            TransformMarker marker;
            if (!string.IsNullOrEmpty(m_key) && s_markers.TryGetValue(m_key, out marker) && marker == this) {
                s_markers.Remove(m_key);
            }
        }
    }
}
