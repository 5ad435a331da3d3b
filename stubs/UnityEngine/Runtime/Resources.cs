// Stand-in for Unity's Resources: loads what the game ships. Its text assets are plain files in the Resources
// folder beside the program (the start copies src/Resources there); a missing one gives null, as in Unity.
// No prefab or other asset ships: one of those is a blank placeholder (see Placeholder), the same object on
// each load of its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		static readonly string[] s_textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };
		static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			if (systemTypeInstance == typeof(TextAsset)) return LoadText(path);
			return LoadText(path) ?? LoadPlaceholder(path, systemTypeInstance);
		}

		static TextAsset LoadText(string path) {
			var root = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (var ext in s_textExtensions) {
				var file = Path.Combine(root, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		// One prefab per path: asked for another component type, the same GameObject gets that component too.
		static Object LoadPlaceholder(string path, Type type) {
			var name = Path.GetFileName(path);
			s_placeholders.TryGetValue(path, out var asset);
			if (asset == null) {
				asset = Placeholder.Blank(type, name);
				if (asset == null) return null;
				s_placeholders[path] = asset;
			}
			var prefab = asset as GameObject ?? (asset as Component)?.gameObject;
			if ((object)prefab == null) return type.IsInstanceOfType(asset) ? asset : null;
			if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
			if (!typeof(Component).IsAssignableFrom(type)) return null;
			var component = prefab.GetComponent(type);
			if (component == null && type.IsAbstract) return null;
			if (component == null) {
				component = prefab.AddComponent(type);
				if (component is MonoBehaviour b) Placeholder.FillReferences(b);
			}
			return component;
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
