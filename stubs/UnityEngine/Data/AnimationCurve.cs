// Stand-ins for Unity's AnimationCurve and Keyframe: keys sorted by time, evaluated as cubic Hermite segments.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Keyframe {
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) {
		}

		public Keyframe(float time, float value, float inTangent, float outTangent) {
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve {
		readonly List<Keyframe> m_keys = new List<Keyframe>();

		// Unity's serializer makes an empty curve for a serialized field (never null).
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys {
			get { return m_keys.ToArray(); }
			set {
				m_keys.Clear();
				if (value != null) m_keys.AddRange(value);
				m_keys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return m_keys.Count; } }

		public Keyframe this[int index] { get { return m_keys[index]; } }

		// Inserts the key in time order; -1 when a key already sits at that time.
		public int AddKey(Keyframe key) {
			int index = 0;
			while (index < m_keys.Count && m_keys[index].time < key.time) index++;
			if (index < m_keys.Count && m_keys[index].time == key.time) return -1;
			m_keys.Insert(index, key);
			return index;
		}

		// Adds a key whose tangents follow its neighbours (flat when it is alone).
		public int AddKey(float time, float value) {
			int index = AddKey(new Keyframe(time, value));
			if (index < 0) return index;
			float slope = 0f;
			if (m_keys.Count > 1) {
				Keyframe prev = m_keys[Math.Max(index - 1, 0)];
				Keyframe next = m_keys[Math.Min(index + 1, m_keys.Count - 1)];
				slope = (next.value - prev.value) / (next.time - prev.time);
			}
			m_keys[index] = new Keyframe(time, value, slope, slope);
			return index;
		}

		// Clamped to the first and last key outside their time range; 0 for an empty curve.
		public float Evaluate(float time) {
			int count = m_keys.Count;
			if (count == 0) return 0f;
			if (time <= m_keys[0].time) return m_keys[0].value;
			if (time >= m_keys[count - 1].time) return m_keys[count - 1].value;
			int i = 1;
			while (m_keys[i].time < time) i++;
			Keyframe k0 = m_keys[i - 1];
			Keyframe k1 = m_keys[i];
			// An infinite tangent makes the segment a step holding the left value.
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
