// Stand-in for Unity's MonoBehaviour: a game script. Its messages (Awake, Start, Update...) are found by
// reflection and sent by EngineLoop; it runs coroutines and delayed Invoke calls.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal readonly Messages m_messages;
		internal bool m_awoken;        // Awake has run
		internal bool m_enabledState;  // OnEnable has run, without an OnDisable since
		internal bool m_started;       // Start has run

		public MonoBehaviour() { m_messages = Messages.For(GetType()); }

		// Runs the routine at once up to its first yield; the frame loop resumes it later.
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null) {
			var routine = Messages.Invoke(this, Messages.Find(GetType(), methodName, value != null, value), value) as IEnumerator;
			return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_methodName == methodName); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null); }

		// Calls the named method after time seconds (and then every repeatRate seconds).
		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
	}
}
