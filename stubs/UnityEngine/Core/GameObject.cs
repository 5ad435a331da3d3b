// Stand-in for Unity's GameObject: a named node holding a Transform and other components, active or not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		internal bool m_asset;  // a loaded prefab: outside the scene, so its scripts never wake and finders skip it
		internal bool m_blank;  // a placeholder (or a copy of one): it carries whatever component it is asked for

		internal bool isAsset { get { return transform.root.gameObject.m_asset; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, false) {
			foreach (var type in components) AddComponent(type);
		}
		// The cloner builds objects through this one: registered, with a Transform, no messages sent yet.
		internal GameObject(string name, bool clone) {
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			EngineLoop.Register(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		// The old shortcuts for GetComponent.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy {
			get { return m_activeSelf && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			if (value == m_activeSelf) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) EngineLoop.Propagate(this, !was);
		}

		// Adds a component (and first those its [RequireComponent] names, if missing); on an active object
		// it gets Awake, then OnEnable, at once.
		public Component AddComponent(Type componentType) {
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var type in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (type != null && GetComponent(type) == null) AddComponent(type);
			var c = Attach(componentType);
			if (activeInHierarchy) EngineLoop.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component Attach(Type type) {
			Component c;
			Component.s_attaching = this;
			try { c = (Component)Activator.CreateInstance(type, true); } finally { Component.s_attaching = null; }
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour b) EngineLoop.Register(b);
			else if (c is Renderer r) EngineLoop.Register(r);
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (var c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return m_blank ? Placeholder.Supply(this, type) : null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return Collect(type, false, true, false).ToArray(); }
		public T[] GetComponents<T>() { return Collect(typeof(T), false, true, false).Cast<T>().ToArray(); }

		// Children and parents count only while active in the hierarchy, unless includeInactive is set.
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type, bool includeInactive) {
			return Collect(type, includeInactive, false, true).FirstOrDefault() ?? (m_blank ? Placeholder.Supply(this, type) : null);
		}
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
			return Collect(type, includeInactive, false, true).ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return Collect(typeof(T), includeInactive, false, true).Cast<T>().ToArray();
		}
		public Component GetComponentInParent(Type type) {
			for (var t = transform; t != null; t = t.parent) {
				if (!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		// Components of this object (and, with children, of its subtree depth first) that are of the given type.
		IEnumerable<Component> Collect(Type type, bool includeInactive, bool selfOnly, bool children) {
			if (!selfOnly && !includeInactive && !activeInHierarchy) yield break;
			foreach (var c in m_components.ToArray()) if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
			if (!children) yield break;
			foreach (var child in transform.m_children.ToArray())
				foreach (var c in child.gameObject.Collect(type, includeInactive, false, true)) yield return c;
		}

		// Calls the named method on every component of this object (skipped while it is inactive).
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!Messages.Send(this, methodName, value, value != null) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			for (var t = transform; t != null; t = t.parent) received |= Messages.Send(t.gameObject, methodName, value, value != null);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		// Takes the whole subtree down: OnDisable, then OnDestroy, then it leaves its parent and the registry.
		internal override void Teardown() {
			var tree = new List<GameObject>();
			Gather(tree);
			foreach (var go in tree) go.m_dying = true;
			foreach (var go in tree)
				foreach (var c in go.m_components.ToArray()) if (c is MonoBehaviour b) EngineLoop.Refresh(b);
			foreach (var go in tree)
				foreach (var c in go.m_components.ToArray()) {
					c.m_dying = true;
					if (c is MonoBehaviour b) EngineLoop.Shutdown(b);
					c.m_destroyed = true;
				}
			transform.DetachFromParent();
			foreach (var go in tree) go.m_destroyed = true;
		}
		void Gather(List<GameObject> into) {
			into.Add(this);
			foreach (var child in transform.m_children) child.gameObject.Gather(into);
		}
	}
}
