// Stand-in for Unity's Input: there is no mouse or touch screen here, so nothing is ever pressed or touched.
namespace UnityEngine {
	public static class Input {
		static readonly Touch[] s_noTouches = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return s_noTouches; } }

		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }

		public static Touch GetTouch(int index) {
			return s_noTouches[index];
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
