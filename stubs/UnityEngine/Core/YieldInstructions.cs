// Stand-in for Unity's yield instructions: what a coroutine may yield to wait (see EngineLoop for the rules).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction {
	}

	// Resumes once this much game time has passed.
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	// Resumes at the end of the current frame.
	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal int m_resumeFrame;
		internal double m_resumeTime;
		internal bool m_done;
		internal Coroutine() { }
	}

	// An operation running in the background; yielding it waits until isDone. Subclasses finish it.
	public class AsyncOperation : YieldInstruction {
		public virtual bool isDone { get; protected internal set; }
		public virtual float progress { get; protected internal set; }

		protected internal void SetDone() {
			isDone = true;
			progress = 1f;
		}
		// An operation that has already finished (for work the stand-in does at once).
		internal static AsyncOperation Done() {
			var operation = new AsyncOperation();
			operation.SetDone();
			return operation;
		}
	}

	// A yield object that keeps the coroutine waiting while keepWaiting is true (it runs as a nested routine).
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction {
		readonly Func<bool> m_predicate;
		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return !m_predicate(); } }
	}
}
