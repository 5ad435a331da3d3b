// Stand-in for Unity's Application: platform facts, the run's folders, level loading and the log callback.
using System;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback s_logCallback;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		public static string loadedLevelName { get; private set; } = string.Empty;

		// Every folder lives under one root: $UNITY_STANDIN_DATA, else ./run-data; each is created on first use.
		static string Folder(string name) {
			var root = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
			if (string.IsNullOrEmpty(root)) root = Path.Combine(Directory.GetCurrentDirectory(), "run-data");
			var path = Path.GetFullPath(Path.Combine(root, name));
			Directory.CreateDirectory(path);
			return path;
		}

		public static string dataPath { get { return Folder("Data"); } }
		public static string persistentDataPath { get { return Folder("Persistent"); } }
		public static string temporaryCachePath { get { return Folder("Cache"); } }

		// There is no browser here: the URL is only logged.
		public static void OpenURL(string url) {
			Debug.Log("Application.OpenURL: " + url);
		}

		// The scenes are the builders registered with EngineLoop.RegisterScene. A load clears the objects not
		// kept by DontDestroyOnLoad and builds the scene, at the end of the frame; an additive one keeps them.
		public static void LoadLevel(string name) {
			if (!CanLoad(name)) return;
			loadedLevelName = name;
			EngineLoop.RequestLoad(name, false, null);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name) {
			if (!CanLoad(name)) return null;
			loadedLevelName = name;
			var operation = new AsyncOperation();
			EngineLoop.RequestLoad(name, true, operation);
			return operation;
		}

		static bool CanLoad(string name) {
			if (EngineLoop.HasScene(name)) return true;
			Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		public static void RegisterLogCallback(LogCallback handler) {
			s_logCallback = handler;
		}

		// Called by Debug for every message it logs.
		internal static void CallLogCallback(string condition, string stackTrace, LogType type) {
			var handler = s_logCallback;
			if (handler != null) handler(condition, stackTrace, type);
		}
	}
}
