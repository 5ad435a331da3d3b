/*
 * Collects game actions in a queue and sends them to the server in batches from LateUpdate.
 * RequestSend enqueues an action and restarts a quiet-period timer. Send runs once nothing is in
 * flight, the sender isn't locked and the timer has run out. It packs as many queued actions as
 * the list model accepts into one request, stamps them with session data and posts it.
 * m_processing allows only one request in flight at a time and is unlocked by the response.
 * m_context lets DiscardAll make pending responses be ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President
{
	public class ActionSender : SingletonBehaviour<ActionSender>, IActionSender, ILockable
	{
		public event Action<Error> OnError;

		private static Logger logger = new Logger("network.action");

		[SerializeField]
		private double m_timeToSend = 0.5;
		[SerializeField]
		private int m_maxBuffer = 20;

		/// <summary>
		/// Generation counter: a response is acted on only if this still matches the value captured
		/// when its request was made.
		/// </summary>
		private int m_context;
		private double m_lastSendTime;
		private Queue<PresidentAction> m_actions = new Queue<PresidentAction>();
		/// <summary>
		/// Held from Send until the response arrives, so batches go out one at a time.
		/// </summary>
		private Locker m_processing = new Locker();
		private Locker m_locker = new Locker().SetLabel("ActionSender");
		private int m_retryCount = 5;

		public Locker locker { get { return m_locker; } }

		private bool isMultiPlay
		{
			get
			{
				return Session.current != null && Session.current.executor is President.Networking.MultiPlayExecutor;
			}
		}

		public int retryCount
		{
			get { return m_retryCount; }
			set { m_retryCount = value; }
		}

		public bool isWorking
		{
			get
			{
				return hasAction || m_processing.isLocked;
			}
		}

		public bool hasAction
		{
			get
			{
				return m_actions.Count > 0;
			}
		}

		public PresidentAction nextAction
		{
			get
			{
				// Queue.Peek throws on an empty queue, so callers check hasAction first.
				return m_actions.Peek();
			}
		}

		public void Flush()
		{
			// Zero makes the elapsed time in ShouldSend exceed any send delay, so the queue goes
			// out on the next LateUpdate where nothing else blocks it.
			m_lastSendTime = 0.0;
		}

		public void DiscardAll()
		{
			// Bumping the context makes the callback of a request already in flight return early,
			// so it neither unlocks again nor reports sync results for discarded actions.
			m_context += 1;
			m_actions.Clear();
			if (m_processing.isLocked)
			{
				m_processing.Unlock();
			}
		}

		public void RequestSend(PresidentAction action, UserModel user)
		{
			m_actions.Enqueue(action);
			// Each new action restarts the wait: with the default 0.5 s, actions queued at 10.0
			// and 10.3 go out together on the first frame after 10.8.
			m_lastSendTime = Time.realtimeSinceStartup;
			if (action.GetType().GetAttribute<DontBufferAttribute>() != null)
				Flush();
		}

		private Def<SceneDef>.Ref m_scene = null;
		private float m_sceneSetAt = 0;
		public void LockForComplete(SceneDef scene)
		{
			// Until a CompleteSceneAction for this scene is queued, ShouldSend holds everything
			// back; TryPurgeScene drops the hold after 10 seconds.
			m_scene = scene.Reference;
			m_sceneSetAt = Time.time;
		}

		private float GetTimeToSend()
		{
			// Once more than m_maxBuffer actions are queued (21 with the default 20), the wait
			// drops to zero.
			if (m_actions.Count > m_maxBuffer)
				return 0f;
			if (isMultiPlay)
			{
				// In multiplayer the queued action with the smallest delay tolerance sets the
				// wait; the queue is non-empty here because ShouldSend checks hasAction first.
				return (float)m_actions.Select(x => x.GetDelayTolerance()).Min();
			}
			return (float)m_timeToSend;
		}

		private bool ShouldSend()
		{
			if (m_processing.isLocked)
				return false;
			if (!hasAction)
				return false;
			if (this.IsLocked())
				return false;
			if (m_scene != null && !m_actions.OfType<CompleteSceneAction>().Any(x => x.scene.id == m_scene.id))
				return false;
			if ((Time.realtimeSinceStartup - m_lastSendTime) <= GetTimeToSend())
				return false;
			return true;
		}

		private void TryPurgeScene()
		{
			if (m_scene != null && Time.time - m_sceneSetAt > 10f)
				m_scene = null;
		}

		private void LateUpdate()
		{
			TryPurgeScene();
			if (ShouldSend())
			{
				// While a scene hold is active, forceCombine lets actions be packed even when
				// IsPackable refuses; IsForcePackable still has to agree.
				Send(m_scene != null);
				m_scene = null;
			}
		}

		private ActionListModel GenerateActionList(PresidentAction firstAction)
		{
			if (Session.current.isMulti && !Session.current.isPseudo)
			{
				return new MultiActionListModel(firstAction);
			}
			else
			{
				return new ActionListModel(firstAction);
			}
		}

		private void Send(bool forceCombine)
		{
			m_processing.Lock();

			PresidentAction action = m_actions.Dequeue();
			ActionListModel list = GenerateActionList(action);

			// Unlike isMultiPlay, this compares exact types, so subclasses of these executors
			// don't count.
			var setOperationMode = (Session.current.executor.GetType() == typeof(President.Networking.MultiPlayExecutor)
				|| Session.current.executor.GetType() == typeof(President.Networking.AttackActionExecutor));

			// Packing stops at the first action the list won't take, so queue order is kept and
			// that action starts the next batch.
			while (hasAction && (list.IsPackable(nextAction, setOperationMode) || forceCombine) && list.IsForcePackable(nextAction))
			{
				var action2 = m_actions.Dequeue();
				var combinedAction = list.Pack(action2, forceCombine);
				if (combinedAction != null)
				{
					Session.current.executor.ReportCombined(combinedAction);
				}
			}

			foreach (var act in list.actions)
			{
				act.sessionHash = Session.current.sessionHash;
				act.sleepSessionHash = Session.current.sleepSessionHash;
				// Each action is stamped in list order, before Build, so each gets its own count
				// from the session.
				act.actionCount = Session.current.AcquireCount();
				Session.current.dispatcher.SyncStarted(act);
			}

			list.Build(Session.current);

			SendAction(retryCount, 0, list);
		}

		private bool SendAction(int retry, int delay, ActionListModel list)
		{
			// With a retry of zero nothing is sent and false is returned.
			if (retry == 0)
				return false;
			int context = m_context;
			Singleton<HttpManager>.Instance.GenSendAction(list, Session.current.multiAreaId).RequestWithRetry((error, t, w) =>
			{
				if (context != m_context) return;
				// Unlocking before handling results lets the next batch go out on a later
				// LateUpdate even when this one failed.
				m_processing.Unlock();

				// On a critical error every action in the batch is marked failed and OnError
				// listeners are told; otherwise all are marked synced.
				if (error.hasCriticalError)
				{
					foreach (var act in list.GetActions())
					{
						act.FailSync();
					}
					OnError.SafeInvoke(error);
					return;
				}
				else
				{
					foreach (var act in list.GetActions())
					{
						act.SuccessSync();
					}
				}
			}, 3, 0, 30);
			return true;
		}

		public void ReceiveError(Error e)
		{
			OnError.SafeInvoke(e);
		}

	}

	/// <summary>
	/// Marks action types that RequestSend sends without waiting out the buffer delay.
	/// </summary>
	public class DontBufferAttribute : Attribute
	{
	}

}
