/*
 * Replays a session's recorded actions against a playback clock, dispatching each through the
 * pseudo executor once the clock reaches its time. The timeline runs from the multiplayer area's
 * start to its end. Outside multi, it runs from the first action's time to five seconds after the
 * last. Forward moves the clock from its current position toward a fraction of that span over a
 * given duration, scaled by speed.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Tweening;
using President.Networking;

namespace President.App.MainStates {
	
	public class _ActionRunner {

		public DateTime startAt { get; private set; }
		public DateTime endAt { get; private set; }
		public DateTime current { get; private set; }
		public float speed { get; set; }
		
		private Queue<PresidentAction> m_actions;
		
		public _ActionRunner(Session session) : this(session, session.betInfo.actions) {
			
		}
		
		public _ActionRunner(Session session, List<PresidentAction> actions) {
			
			speed = 1f;
			
			if (session.isMulti) {
				startAt = session.areaSetting.startAt;
				endAt = session.areaSetting.endAt;
				
			} else {
				startAt = actions.First().time;
				endAt = actions.Last().time + TimeSpan.FromSeconds(5d);
			}

			current = startAt;
			m_actions = new Queue<PresidentAction>(actions);
		}
		
		public IEnumerator Forward(double rate, double duration)
		{
			var _start = current;
			// For example, with a 100-second span and rate 0.5, the target is the 50-second mark.
			// With duration 2, the clock reaches it after 2 seconds of speed-scaled frame time,
			// interpolated through Methods.linear. The loop stops early once the queue is empty.
			var target = startAt + (endAt - startAt).Mul(rate);
			var dur = target - current;
			var t = 0d;
			
			yield return 0;
			
			while (m_actions.Count > 0 && t < duration) {
				
				// strict check
				while (m_actions.Count > 0 && m_actions.Peek().time <= current) {
					
					var act = m_actions.Dequeue();
					
					try {
						(Session.current.executor as PseudoExecutor).Dispatch(act);
						
					} catch (Exception e) {
						logger.Error("{0}", e);
					}
				}

				// Update time
				t += Time.deltaTime * speed;
				var val = Methods.linear(0, (float)dur.TotalMilliseconds, (float)(t/duration));
				current = _start + TimeSpan.FromMilliseconds((double)val);
				
				yield return 0;
			}
		}
	
		private static Logger logger = new Logger("action_runner");
	}
}
