using System.Collections.Generic;
using President.Tutorial.Defs;
using UnityEngine;

namespace President.Tutorial {
    /// <summary>
    /// Darkens the screen and cuts lit holes into it, one per slot, each placed every frame where
    /// its spotlight step says (so a hole follows a moving target). The darkening fades in and
    /// out; the holes come and go at once.
    /// </summary>
    public class Spotlight : MonoBehaviour {
        /// <summary>
        /// Depth of the darkened plane in the UI camera's space; holes sit just in front of it.
        /// </summary>
        [SerializeField]
        float m_zOffset;

        [SerializeField]
        Renderer m_grayOut;

        [SerializeField]
        float m_grayOutAlpha = 0.6f;

        [SerializeField]
        float m_fadeDuration = 0.3f;

        /// <summary>
        /// The hole shapes of each slot, of unit size, scaled to the step's size.
        /// </summary>
        [SerializeField]
        Transform[] m_circles = new Transform[0];

        [SerializeField]
        Transform[] m_quads = new Transform[0];

        Dictionary<int, SpotlightInstruction> m_spots = new Dictionary<int, SpotlightInstruction>();
        float m_alpha;
        float m_targetAlpha;

        public float zOffset { get { return m_zOffset; } }

        /// <summary>
        /// Lights the step's spot in the slot, replacing what the slot held, and darkens the rest.
        /// </summary>
        public void Plot(SpotlightInstruction inst, int slot) {
            m_spots[slot] = inst;
            GrayOut();
        }

        /// <summary>
        /// Moves the slot's spot to next's place and size over duration seconds; an empty slot
        /// gets next at once.
        /// </summary>
        public void Move(SpotlightInstruction next, float duration, int slot) {
            SpotlightInstruction current;
            if (!m_spots.TryGetValue(slot, out current)) {
                Plot(next, slot);
                return;
            }
            m_spots[slot] = new SpotlightAnimateInstruction(current, next, duration);
        }

        /// <summary>
        /// Removes every spot; the darkening stays as it is.
        /// </summary>
        public void Unspotlight() {
            m_spots.Clear();
        }

        /// <summary>
        /// Removes every spot and keeps the whole screen darkened.
        /// </summary>
        public void KeepGrayOutUnSpot() {
            m_spots.Clear();
            GrayOut();
        }

        /// <summary>
        /// Removes every spot and fades the darkening away.
        /// </summary>
        public void ClearAnimation() {
            m_spots.Clear();
            m_targetAlpha = 0;
        }

        /// <summary>
        /// Fades the darkening in over the whole screen but the spots.
        /// </summary>
        public void GrayOut() {
            m_targetAlpha = m_grayOutAlpha;
        }

        void Update() {
            if (m_fadeDuration > 0) {
                m_alpha = Mathf.MoveTowards(m_alpha, m_targetAlpha, m_grayOutAlpha / m_fadeDuration * Time.deltaTime);
            } else {
                m_alpha = m_targetAlpha;
            }

            if (m_grayOut != null) {
                m_grayOut.gameObject.SetActive(m_alpha > 0);
                var color = m_grayOut.material.color;
                color.a = m_alpha;
                m_grayOut.material.color = color;
            }
        }

        void LateUpdate() {
            var count = Mathf.Max(m_circles.Length, m_quads.Length);
            for (var slot = 0; slot < count; slot++) {
                SpotlightInstruction spot;
                m_spots.TryGetValue(slot, out spot);
                var shape = spot != null ? spot.shape : SpotlightShapeType.DEFAULT;
                Place(slot < m_circles.Length ? m_circles[slot] : null, shape == SpotlightShapeType.CIRCLE ? spot : null);
                Place(slot < m_quads.Length ? m_quads[slot] : null, shape == SpotlightShapeType.QUAD ? spot : null);
            }
        }

        static void Place(Transform hole, SpotlightInstruction spot) {
            if (hole == null) {
                return;
            }
            hole.gameObject.SetActive(spot != null);
            if (spot != null) {
                var size = spot.size;
                hole.position = spot.position;
                hole.localScale = new Vector3(size.x, size.y, 1);
            }
        }
    }
}
