using System;
using UnityEngine;

namespace President {
    /// <summary>
    /// A TransformMarker named by key in the inspector and looked up each time it is read, so it
    /// follows the marker that is enabled at that moment.
    /// </summary>
    [Serializable]
    public class TransformMarkerRetriever {
        [SerializeField]
        string m_key;

        public bool isValid { get { return TransformMarker.Retrieve(m_key) != null; } }

        /// <summary>
        /// The marker's transform; check isValid first, as a missing marker throws here.
        /// </summary>
        public Transform transform { get { return TransformMarker.Retrieve(m_key).myTransform; } }
    }
}
