using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Apis;

namespace President.Networking
{
	/// <summary>
	/// Brings the actions the server sends (in a response's "actions", or through the realtime
	/// channel) to the session's executor in sequence order. version is the sequence of the last
	/// action applied; a sequence beyond the next one means actions were missed, and OnRequest
	/// asks for them again.
	/// </summary>
	public class ActionDispatcher
	{
		protected static Logger logger = new Logger("dispatcher");

		const int MAX_HISTORY = 100;

		protected Session m_session;
		protected int m_version;

		/// <summary>
		/// Asks the server for the actions after version; replaced by whoever knows better.
		/// </summary>
		public Action OnRequest;

		/// <summary>
		/// Own blocks of actions sent and not yet sent back.
		/// </summary>
		readonly List<PresidentAction> m_history = new List<PresidentAction>();

		bool m_requesting;

		public ActionDispatcher(Session session, int version)
		{
			m_session = session;
			m_version = version;
			OnRequest = RequestMissingActions;

			var requester = SingletonBehaviour<ApiRequester>.Instance;
			if (requester != null)
			{
				requester.OnReceiveResponse += HandleResponse;
			}
			var multi = SingletonBehaviour<MultiPlayManager>.Instance;
			if (multi != null)
			{
				multi.OnReceiveMsg += HandleMsg;
			}
		}

		public virtual int estimatedVersion
		{
			get { return m_version; }
		}

		/// <summary>
		/// An action ran (combined: inside another one; speculative: before the server confirmed it).
		/// </summary>
		public virtual void Executed(ActionBase<UserModel> action, UserModel context, bool combined, bool speculative)
		{
		}

		/// <summary>
		/// An action is being sent.
		/// </summary>
		public virtual void SyncStarted(ActionBase<UserModel> action)
		{
		}

		protected virtual void OnUpdateVersion()
		{
		}

		public virtual void OnPushExecutor(PresidentExecutor executor)
		{
			// The owner greeting visitors: what they did before is asked for.
			if (executor is SocialActionExecutor && m_session.isMyCity)
			{
				OnRequest.SafeInvoke();
			}
		}

		/// <summary>
		/// Remembers an own action being sent, and forgets those already confirmed or failed.
		/// </summary>
		protected void AddAndClean(PresidentAction action)
		{
			m_history.RemoveAll(x => x.state != ActionBase.Status.INITIALIZED);
			m_history.Add(action);
			if (m_history.Count > MAX_HISTORY)
			{
				m_history.RemoveRange(0, m_history.Count - MAX_HISTORY);
			}
		}

		/// <summary>
		/// Applies received actions in sequence order; those already applied are skipped.
		/// </summary>
		public void Receive(IEnumerable<PresidentAction> actions)
		{
			foreach (var action in actions.Where(x => x != null).OrderBy(x => x.sequenceId))
			{
				var sequence = action.sequenceId;
				if (sequence != 0 && sequence <= m_version)
				{
					continue;
				}
				if (sequence > m_version + 1)
				{
					logger.Warning("missed actions {0} to {1}", m_version + 1, sequence - 1);
					OnRequest.SafeInvoke();
					return;
				}
				Dispatch(action);
				if (sequence != 0)
				{
					m_version = sequence;
					OnUpdateVersion();
				}
			}
		}

		void Dispatch(PresidentAction action)
		{
			var executor = m_session.executor as PresidentExecutor;
			if (executor == null)
			{
				logger.Error("no executor for {0}", action);
				return;
			}
			var own = m_history.Find(x => x.hash == action.hash);
			if (own != null)
			{
				m_history.Remove(own);
				// An own block sent back ran here already; a multiplayer executor confirms its
				// own actions itself.
				if (!(executor is MultiPlayExecutor))
				{
					if (own.state == ActionBase.Status.INITIALIZED)
					{
						own.Success();
					}
					return;
				}
			}
			try
			{
				executor.Dispatch(action);
			}
			catch (Exception e)
			{
				e.DetectUnsupportedException();
				logger.Error("{0}: {1}", action, e);
			}
		}

		bool IsCurrent()
		{
			if (Session.current == m_session)
			{
				return true;
			}
			var requester = SingletonBehaviour<ApiRequester>.Instance;
			if (requester != null)
			{
				requester.OnReceiveResponse -= HandleResponse;
			}
			var multi = SingletonBehaviour<MultiPlayManager>.Instance;
			if (multi != null)
			{
				multi.OnReceiveMsg -= HandleMsg;
			}
			return false;
		}

		void HandleResponse(ApiResponse response)
		{
			if (!IsCurrent())
			{
				return;
			}
			if (response.actionListModel != null)
			{
				Receive(response.actionListModel);
			}
			// The gold the server counts comes with an answer that changed it (-1: not sent).
			if (response.currentGold >= 0 && m_session.self != null)
			{
				m_session.self.SetGold(response.currentGold);
			}
			if (response.version > m_version)
			{
				if (m_session.executor is MultiPlayExecutor)
				{
					// The channel brings the actions; those it has not brought yet are asked for.
					OnRequest.SafeInvoke();
				}
				else
				{
					m_version = response.version;
					OnUpdateVersion();
				}
			}
		}

		void HandleMsg(Msg msg)
		{
			if (!IsCurrent())
			{
				return;
			}
			msg.Dispatch<ActionMsg>(m => {
				if (m.actions != null)
				{
					Receive(m.actions);
				}
			});
		}

		/// <summary>
		/// The default OnRequest: asks the multiplayer or social channel for the actions after
		/// version; the answer comes back in the response's actions.
		/// </summary>
		void RequestMissingActions()
		{
			if (m_requesting)
			{
				return;
			}
			ReloadAction api;
			if (m_session.isMulti && !m_session.isPseudo)
			{
				api = new ReloadMultiAction(m_version + 1, m_session.multiAreaId);
			}
			else if (m_session.executor is SocialActionExecutor)
			{
				api = new ReloadSocialAction(m_version + 1, m_session.user);
			}
			else
			{
				return;
			}
			m_requesting = true;
			api.Request((error, none) => {
				m_requesting = false;
				if (error.hasError)
				{
					logger.Error("failed to request actions: {0}", error);
				}
			});
		}
	}
}
