// Stand-in for Unity's Resources: loads what the game ships under Application.dataPath/Resources.
// Only text assets can be shipped as plain files; any other path is missing and gives null, as in Unity.
using System;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		static readonly string[] s_textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			var root = Path.Combine(Application.dataPath, "Resources");
			foreach (var ext in s_textExtensions) {
				var file = Path.Combine(root, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		// Loading is synchronous here, so the request is finished when returned.
		public static ResourceRequest LoadAsync(string path) {
			return new ResourceRequest(Load(path));
		}

		// Nothing is held in memory apart from the objects themselves, so unloading has nothing to free.
		public static void UnloadAsset(Object assetToUnload) {
		}

		public static AsyncOperation UnloadUnusedAssets() {
			return new ResourceRequest(null);
		}
	}

	// Stand-in for Unity's ResourceRequest: a finished load with its asset.
	public class ResourceRequest : AsyncOperation {
		public Object asset { get; private set; }

		internal ResourceRequest(Object asset) {
			this.asset = asset;
			SetDone();
		}
	}
}
