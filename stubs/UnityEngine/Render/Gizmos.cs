// Stand-in for Unity's Gizmos (editor drawing aids) and GUILayout (immediate-mode GUI): they keep the values
// set on them and draw nothing; a button is never pressed.
namespace UnityEngine {
	public static class Gizmos {
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size) {
		}

		public static void DrawSphere(Vector3 center, float radius) {
		}
	}

	public static class GUILayout {
		public static bool Button(string text) { return false; }
	}
}
