// Stand-in for Unity's Object: base of every engine object. Keeps Unity's "fake null" (a destroyed object
// compares equal to null and converts to false), Destroy/DestroyImmediate, Instantiate and the object finders.
using System;
using System.Linq;

namespace UnityEngine {
	public class Object {
		static int s_lastInstanceID;
		int m_instanceID = ++s_lastInstanceID;
		string m_name = "";
		internal bool m_dying;      // its teardown has begun (OnDisable/OnDestroy are running or ran)
		internal bool m_destroyed;  // it is gone: it now equals null

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public int GetInstanceID() { return m_instanceID; }
		public override string ToString() { return m_destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return m_instanceID; }
		public override bool Equals(object other) {
			if (other == null) return IsNull(this);
			return other is Object o && this == o;
		}

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object x, Object y) {
			bool xNull = IsNull(x), yNull = IsNull(y);
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		// Destroy takes effect at the end of the frame (or once the delay has passed).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) {
			if (!IsNull(obj)) obj.DestroyNow();
		}

		internal void DestroyNow() {
			if (m_dying) return;
			m_dying = true;
			Teardown();
			m_destroyed = true;
		}
		// Overridden by GameObject and Component to send OnDisable/OnDestroy and detach themselves.
		internal virtual void Teardown() { }

		// A memberwise copy with its own instance id (Instantiate of assets such as materials).
		internal Object CopyObject() {
			var copy = (Object)MemberwiseClone();
			copy.m_instanceID = ++s_lastInstanceID;
			return copy;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Clone(original, null, position, rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) {
			return Cloner.Clone(original, parent, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }

		// The finders look at the live GameObjects that are active in the hierarchy and their components.
		public static Object FindObjectOfType(Type type) { return EngineLoop.FindObjects(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindObjects(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.FindObjects(typeof(T)).Cast<T>().ToArray(); }

		// Marks the root of the object's hierarchy to survive scene loads.
		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}
	}
}
