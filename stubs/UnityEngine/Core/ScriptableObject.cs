// Stand-in for Unity's ScriptableObject: a data object outside any GameObject; it gets Awake and OnEnable when made.
using System;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject {
			var instance = (T)Activator.CreateInstance(typeof(T), true);
			foreach (var message in new[] { "Awake", "OnEnable" })
				Messages.Call(instance, Messages.Find(typeof(T), message, false, null), null);
			return instance;
		}

		// A loaded asset (not Unity API): its serialized fields are read first, its null references get blank
		// objects (see Placeholder), and then it wakes.
		internal static ScriptableObject CreateInstance(Type type, Action<ScriptableObject> deserialize) {
			var instance = (ScriptableObject)Activator.CreateInstance(type, true);
			if (deserialize != null) deserialize(instance);
			Placeholder.FillReferences(instance);
			foreach (var message in new[] { "Awake", "OnEnable" })
				Messages.Call(instance, Messages.Find(type, message, false, null), null);
			return instance;
		}
	}
}
