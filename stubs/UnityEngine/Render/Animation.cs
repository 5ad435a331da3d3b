// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip: states keep their time, which
// runs with the game clock while enabled until the clip's length is reached. No curves are applied.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animation : Behaviour {
		readonly List<AnimationState> m_states = new List<AnimationState>();
		AnimationClip m_clip;

		// The default clip; setting it also gives it a state.
		public AnimationClip clip {
			get { return m_clip; }
			set {
				m_clip = value;
				if (value != null && this[value.name] == null) m_states.Add(new AnimationState(value));
			}
		}

		public AnimationState this[string name] {
			get { return m_states.Find(s => s.name == name); }
		}

		public bool isPlaying { get { return m_states.Exists(s => s.enabled); } }

		// Plays the default clip from the start.
		public bool Play() {
			return m_clip != null && Play(m_clip.name);
		}

		// Plays the named state from the start and stops the others.
		bool Play(string animation) {
			var state = this[animation];
			if (state == null) return false;
			foreach (var s in m_states) {
				s.enabled = false;
				s.time = 0f;
			}
			state.enabled = true;
			return true;
		}

		// Stops every state and rewinds it.
		public void Stop() {
			foreach (var s in m_states) {
				s.enabled = false;
				s.time = 0f;
			}
		}

		// Would pose the object at the states' current times; there are no curves to apply.
		public void Sample() {
		}
	}

	public class AnimationState {
		float m_time;
		float m_stamp;
		bool m_enabled;

		internal AnimationState(AnimationClip clip) {
			this.clip = clip;
		}

		internal AnimationClip clip { get; private set; }
		internal string name { get { return clip.name; } }

		// Seconds into the clip; they run on with Time.time while the state is enabled, and the state stops
		// and rewinds when they pass the clip's length.
		public float time {
			get {
				Advance();
				return m_time;
			}
			set {
				m_time = value;
				m_stamp = Time.time;
			}
		}

		public bool enabled {
			get {
				Advance();
				return m_enabled;
			}
			set {
				Advance();
				m_enabled = value;
				m_stamp = Time.time;
			}
		}

		void Advance() {
			float now = Time.time;
			if (m_enabled && now > m_stamp) {
				m_time += now - m_stamp;
				if (m_time >= clip.length) {
					m_enabled = false;
					m_time = 0f;
				}
			}
			m_stamp = now;
		}
	}

	public class AnimationClip : Object {
		public AnimationClip() {
			name = "";
		}

		// Length in seconds.
		public float length { get; set; }
	}
}
