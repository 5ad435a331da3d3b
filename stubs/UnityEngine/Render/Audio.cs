// Stand-in for Unity's audio: an AudioClip keeps its length, an AudioSource keeps its settings and follows the
// game clock while it plays (its time runs on, a clip that does not loop ends after its length). Nothing is heard.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; set; }
	}

	public class AudioSource : Behaviour {
		double m_startedAt;
		bool m_playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying {
			get {
				if (!m_playing) return false;
				if (!loop && (clip == null || Time.exactTime - m_startedAt >= clip.length)) m_playing = false;
				return m_playing;
			}
		}

		// Seconds into the clip.
		public float time {
			get {
				if (!isPlaying || clip == null || clip.length <= 0f) return 0f;
				return (float)((Time.exactTime - m_startedAt) % clip.length);
			}
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) {
			m_startedAt = Time.exactTime + delay;
			m_playing = true;
		}
		public void Stop() { m_playing = false; }
	}
}
