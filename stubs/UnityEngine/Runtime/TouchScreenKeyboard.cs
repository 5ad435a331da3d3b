// Stand-in for Unity's TouchScreenKeyboard: an on-screen keyboard that keeps the values set on it.
// No one types here, so an opened keyboard stays active and is never done or cancelled.
namespace UnityEngine {
	public class TouchScreenKeyboard {
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
				bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false) {
			return new TouchScreenKeyboard { text = text, active = true };
		}
	}

	public enum TouchScreenKeyboardType {
		Default
	}
}
