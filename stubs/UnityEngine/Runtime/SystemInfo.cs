// Stand-in for Unity's SystemInfo: fixed facts about the device.
namespace UnityEngine {
	public static class SystemInfo {
		public static string deviceModel { get { return "Unity stand-in"; } }
	}
}
