// Stand-in for Unity's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine {
	public class Behaviour : Component {
		internal bool m_enabled = true;

		// A script gets OnEnable/OnDisable when this changes while its GameObject is active.
		public bool enabled {
			get { return m_enabled; }
			set {
				m_enabled = value;
				if (this is MonoBehaviour b) EngineLoop.Refresh(b);
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
	}
}
