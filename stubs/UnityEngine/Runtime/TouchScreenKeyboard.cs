// Stand-in for Unity's TouchScreenKeyboard: an on-screen keyboard that keeps the values set on it.
// An opened keyboard stays active until the start types into it (EngineLoop.Type), which ends it as done.
namespace UnityEngine {
	public class TouchScreenKeyboard {
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }

		// The keyboard opened last, while it is open.
		static TouchScreenKeyboard s_open;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
				bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false) {
			return s_open = new TouchScreenKeyboard { text = text, active = true };
		}

		// The text typed on the open keyboard, then its done key; false when no keyboard is open.
		internal static bool Type(string typed) {
			var keyboard = s_open;
			if (keyboard == null || !keyboard.active || keyboard.done || keyboard.wasCanceled) return false;
			keyboard.text = typed;
			keyboard.done = true;
			s_open = null;
			return true;
		}
	}

	public enum TouchScreenKeyboardType {
		Default
	}
}
