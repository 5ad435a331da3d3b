// Stand-in for Unity's Component: something attached to a GameObject; forwards the lookups to it.
using System;

namespace UnityEngine {
	public class Component : Object {
		[ThreadStatic] internal static GameObject s_attaching;
		internal GameObject m_gameObject;

		// A component made by GameObject.AddComponent knows its GameObject already in its constructor.
		public Component() { m_gameObject = s_attaching; }

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		/// <summary>
		/// This stub only compares the strings, so a tag that is not defined simply gives false,
		/// whereas Unity reports an undefined tag as an error.
		/// </summary>
		public bool CompareTag(string tag) { return m_gameObject.tag == tag; }
		// The old shortcuts for GetComponent.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return m_gameObject.GetComponentInChildren(type, includeInactive); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
			return m_gameObject.GetComponentsInChildren(type, includeInactive);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type type) { return m_gameObject.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			m_gameObject.SendMessage(methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			m_gameObject.SendMessageUpwards(methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, options); }

		// A single component goes: OnDisable and OnDestroy for a script, then it leaves its GameObject.
		internal override void Teardown() {
			if (this is MonoBehaviour b) {
				EngineLoop.Refresh(b);
				EngineLoop.Shutdown(b);
			}
			m_gameObject.m_components.Remove(this);
		}
	}
}
