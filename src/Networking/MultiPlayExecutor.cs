using System;
using System.Collections.Generic;
using System.Reflection;
using President.Models;

namespace President.Networking
{
	/// <summary>
	/// Executor of a multiplayer session. Own actions run at once and wait, by hash, until the
	/// server sends them back through the channel; only then do they succeed. Actions of the
	/// other players run when they arrive.
	/// </summary>
	public class MultiPlayExecutor : SinglePlayExecutor
	{
		/// <summary>
		/// Own actions sent and not yet sent back, by hash.
		/// </summary>
		protected Dictionary<string, ActionBase<UserModel>> m_pendingActions = new Dictionary<string, ActionBase<UserModel>>();

		/// <summary>
		/// What each pending action that lowers resources took from its user, by hash.
		/// </summary>
		Dictionary<string, UserResources> m_spentResources = new Dictionary<string, UserResources>();

		/// <summary>
		/// A received action could not be run by this client.
		/// </summary>
		public event Action OnIncompatibleAction;

		public MultiPlayExecutor(Session session) : base(session)
		{
		}

		public override bool ShouldLock()
		{
			return true;
		}

		protected override void ExecuteImpl(UserModel context, ActionBase<UserModel> action)
		{
			var attr = action.GetType().GetCustomAttribute<MultiPlayActionAttribute>();
			var before = attr != null && attr.hasDecresingResouce ? new UserResources(context) : null;

			base.ExecuteImpl(context, action);

			if (action.finished || !m_syncQueue.Contains(action))
			{
				return;
			}
			m_pendingActions[action.hash] = action;
			if (before != null)
			{
				m_spentResources[action.hash] = new UserResources(context) - before;
			}
		}

		public override void ReportCombined(ActionBase<UserModel> combined)
		{
			var block = combined as CombinedAction;
			if (block == null)
			{
				return;
			}
			// The server sends the block back under its own hash.
			foreach (var action in block.actions)
			{
				m_pendingActions.Remove(action.hash);
			}
			m_pendingActions[block.hash] = block;
		}

		public override void Dispatch(PresidentAction action)
		{
			ActionBase<UserModel> pending;
			if (m_pendingActions.TryGetValue(action.hash, out pending) && pending.GetType() == action.GetType())
			{
				// One of ours came back: it is confirmed.
				m_pendingActions.Remove(action.hash);
				m_spentResources.Remove(action.hash);
				// A friend action waits for the server before it runs.
				if (pending.prepared && !pending.executed)
				{
					var e = Do(() => pending.Execute(pending.executingContext));
					if (e != null)
					{
						DetectError(new ClientError(string.Format("{0} failed: {1}", pending, e)));
					}
				}
				ExecuteAction(pending, m_session.user, false, false);
				pending.Success();
				if (!pending.finished)
				{
					pending.Finish(pending.executingContext);
				}
				return;
			}

			action.isRemoteAction = true;
			if (isAlreadyDoneAction(action))
			{
				return;
			}
			if (!CanExecute(action))
			{
				DetectedIncompatibleAction();
				return;
			}
			ExecuteRemote(action.executingContext, action);
		}

		/// <summary>
		/// True when a received action is one this client ran already.
		/// </summary>
		protected virtual bool isAlreadyDoneAction(ActionBase<UserModel> action)
		{
			return m_pendingActions.ContainsKey(action.hash);
		}

		/// <summary>
		/// This client can run the action when the session's version supports it.
		/// </summary>
		public bool CanExecute(ActionBase<UserModel> action)
		{
			return VersionContext.IsCompatibleWith(action.requiredVersion);
		}

		public void DetectedIncompatibleAction()
		{
			OnIncompatibleAction.SafeInvoke();
		}

		/// <summary>
		/// The server refused the action with this hash: what it took from its user is given back
		/// and it fails.
		/// </summary>
		public void RollbackResources(string hash)
		{
			ActionBase<UserModel> action;
			if (!m_pendingActions.TryGetValue(hash, out action))
			{
				return;
			}
			m_pendingActions.Remove(hash);

			UserResources spent;
			if (m_spentResources.TryGetValue(hash, out spent))
			{
				m_spentResources.Remove(hash);
				var user = action.executingContext;
				user.coin -= spent.coin;
				user.SetGold(user.gold - spent.gold);
				user.battlePoint -= spent.battlePoint;
			}
			action.FailSync();
			if (!action.finished)
			{
				action.Finish(action.executingContext);
			}
		}
	}
}
