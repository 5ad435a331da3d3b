/*
 * Replays a session's recorded actions against a clock that runs from the area's start time to its
 * end time. The constructor queues the bet info's actions in their given order and sets the clock
 * to the start. Each Forward coroutine eases the clock toward a fraction of that window. It
 * dispatches every queued action whose time the clock has reached, and stops after duration
 * seconds of speed-scaled frame time or once the queue is empty.
 */
namespace President.App.MainStates
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;

	using President.Models;
	using President.Networking;

	internal class ActionRunner
	{
		private static Logger logger = new Logger("action_runner");

		private Queue<PresidentAction> m_actions;

		public DateTime startAt { get; private set; }

		public DateTime endAt { get; private set; }

		public DateTime current { get; private set; }

		public float speed { get; set; }

		public ActionRunner(Session session)
		{
			this.speed = 1f;
			this.startAt = session.areaSetting.startAt;
			this.endAt = session.areaSetting.endAt;
			this.current = this.startAt;
			this.m_actions = new Queue<PresidentAction>(session.betInfo.actions);
		}

		public IEnumerator Forward(double rate, double duration)
		{
			DateTime _start = this.current;
			// rate is a fraction of the whole window: for a 100-minute window and rate 0.5, the
			// target is 50 minutes after startAt.
			DateTime target = this.startAt + TimeSpanExtensions.Mul(this.endAt - this.startAt, rate);
			TimeSpan dur = target - this.current;
			double t = 0;

			yield return 0;

			while (this.m_actions.Count > 0 && t < duration)
			{
				while (this.m_actions.Count > 0 && this.m_actions.Peek().time <= this.current)
				{
					var act = this.m_actions.Dequeue();
					try
					{
						((PseudoExecutor) Session.current.executor).Dispatch(act);
					}
					catch (Exception e)
					{
						// A failing dispatch is logged and the remaining due actions still run.
						logger.Error("{0}", e);
					}
				}

				// painfully complicated, but what can we do right now :-(
				t += Time.deltaTime * this.speed;
				float val = Tweening.Methods.easeOutQuint(0f, (float) dur.TotalMilliseconds, (float)(t / duration));
				this.current = _start + TimeSpan.FromMilliseconds(val);
				yield return 0;
			}
		}
	}
}
