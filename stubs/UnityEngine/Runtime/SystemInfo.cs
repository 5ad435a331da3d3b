// Stand-in for Unity's SystemInfo: fixed facts about the device. The unique identifier is made once and kept
// in DeviceId.txt under Application.persistentDataPath, so it stays the same across runs on this data folder.
using System;
using System.IO;

namespace UnityEngine {
	public static class SystemInfo {
		public static string deviceModel { get { return "Unity stand-in"; } }
		// Megabytes of memory.
		public static int systemMemorySize { get { return 4096; } }

		public static string deviceUniqueIdentifier {
			get {
				var file = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (File.Exists(file)) return File.ReadAllText(file).Trim();
				var id = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, id);
				return id;
			}
		}
	}
}
