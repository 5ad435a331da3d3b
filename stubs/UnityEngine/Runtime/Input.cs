// Stand-in for Unity's Input: there is no mouse or touch screen here. Nothing is pressed or touched but the
// touches that EngineLoop.Tap feeds in, one finger, frame by frame (the mouse buttons follow them, as on a device),
// and the keys EngineLoop.PressKey presses.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly Touch[] s_noTouches = new Touch[0];
		static readonly Dictionary<int, Touch[]> s_fed = new Dictionary<int, Touch[]>();
		static readonly Dictionary<int, KeyCode> s_keys = new Dictionary<int, KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return touches.Length; } }
		public static Touch[] touches { get { return s_fed.TryGetValue(Time.frameCount, out var fed) ? fed : s_noTouches; } }

		// Unity simulates the mouse with the touches (Input.simulateMouseWithTouches): the first finger is button 0.
		public static bool GetMouseButton(int button) { return button == 0 && touchCount > 0 && touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touchCount > 0 && touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touchCount > 0 && touches[0].phase == TouchPhase.Ended; }
		public static bool GetKeyDown(KeyCode key) { return s_keys.TryGetValue(Time.frameCount, out var down) && down == key; }

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		// The touches of a coming frame; the frames already past are forgotten.
		internal static void Feed(int frame, Touch touch) {
			s_fed[frame] = new[] { touch };
			foreach (var past in new List<int>(s_fed.Keys)) if (past < Time.frameCount) s_fed.Remove(past);
		}

		// A key down in a coming frame.
		internal static void FeedKey(int frame, KeyCode key) {
			s_keys[frame] = key;
			foreach (var past in new List<int>(s_keys.Keys)) if (past < Time.frameCount) s_keys.Remove(past);
		}
	}

	// Stand-in for Unity's Touch: one finger on the screen.
	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}
}
