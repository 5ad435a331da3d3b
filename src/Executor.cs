using System;
using System.Collections;
using System.Collections.Generic;

namespace President
{
	/// <summary>
	/// Runs actions on a context. An action executed while another one is running (an action
	/// that starts others) belongs to the same execution; OnCompleteExecution runs once the
	/// outermost one returns.
	/// </summary>
	public abstract class Executor<T>
	{
		protected static Logger logger = new Logger("executor");

		int m_depth;
		readonly List<ActionBase<T>> m_running = new List<ActionBase<T>>();

		/// <summary>
		/// An action failed in a way the game cannot recover from.
		/// </summary>
		public event Action<Error> OnError;

		public virtual void Execute(T context, ActionBase<T> action)
		{
			++m_depth;
			try
			{
				action.SetExecutor(this);
				ExecuteImpl(context, action);
			}
			finally
			{
				if (--m_depth == 0)
				{
					OnCompleteExecution();
				}
			}
		}

		protected abstract void ExecuteImpl(T context, ActionBase<T> action);

		/// <summary>
		/// Runs after the outermost Execute has returned.
		/// </summary>
		public virtual void OnCompleteExecution()
		{
		}

		/// <summary>
		/// True when actions lock the objects they touch until they finish.
		/// </summary>
		public abstract bool ShouldLock();

		/// <summary>
		/// True when this executor changes no user's resources on its own (a replay).
		/// </summary>
		public virtual bool DontManageUser()
		{
			return false;
		}

		/// <summary>
		/// Actions were merged into combined before sending; combined stands for them from now on.
		/// </summary>
		public virtual void ReportCombined(ActionBase<T> combined)
		{
		}

		/// <summary>
		/// Waits until every action this executor started has finished.
		/// </summary>
		public IEnumerator WaitForActionsComplete()
		{
			while (true)
			{
				m_running.RemoveAll(x => x.finished);
				if (m_running.Count == 0)
				{
					yield break;
				}
				yield return null;
			}
		}

		/// <summary>
		/// Binds the action to this executor and counts it as running until it finishes.
		/// </summary>
		protected void StartAction(ActionBase<T> action, T context)
		{
			action.SetExecutor(this);
			if (!m_running.Contains(action))
			{
				m_running.Add(action);
			}
		}

		/// <summary>
		/// Runs method and returns the exception it threw, or null.
		/// </summary>
		protected Exception Do(Func<bool> method)
		{
			try
			{
				method();
				return null;
			}
			catch (Exception e)
			{
				e.DetectUnsupportedException();
				return e;
			}
		}

		protected void DetectError(Error error)
		{
			logger.Error("{0}", error);
			OnError.SafeInvoke(error);
		}
	}
}
