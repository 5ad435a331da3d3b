/*
 * Sets Application.targetFrameRate every LateUpdate. A value set through FrameRate overrides
 * everything else. Otherwise the highest State among the registered requesters is taken: rises
 * apply at once, while falls drop one step at a time after timed delays. The result is capped by
 * m_maxRate.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace President
{
	public class FramerateController : SingletonBehaviour<FramerateController>
	{
		float m_lastKeepOrUpgrade;
		int? m_framerate;
		List<IFramerateRequester> m_requesters = new List<IFramerateRequester>();
		State m_lastRate = State.ACTIVE;
		float m_maxRate = 30f;

		public int FrameRate
		{
			set { m_framerate = value; }
		}
		
		public enum State {
			SLEEP,
			NOT_ACTIVE,
			KEEP_ACTIVE,
			ACTIVE,
			HANDLING_USER_INPUT
		}
		
		public State state { get { return m_lastRate; } }

		protected void Awake()
		{
			m_lastKeepOrUpgrade = Time.realtimeSinceStartup;
		}
		
		public void Register (IFramerateRequester requester)
		{
			m_requesters.Add (requester);
		}
		
		public void Unregister (IFramerateRequester requester)
		{
			m_requesters.Remove (requester);
		}

		public void SetMaxRate (float maxRate)
		{
			this.m_maxRate = maxRate;
		}
		
		protected void LateUpdate()
		{
			// m_framerate is only ever assigned a value, so once it is set, automatic control does
			// not resume.
			if(m_framerate != null)
			{
				Application.targetFrameRate = m_framerate.Value;
				return;
			}
			
			var now = Time.realtimeSinceStartup;
			// The enum's declared order is its priority, since states are compared as ints.
			var currentRate = (State)m_requesters.Select(x => (int)x.GetRate()).MaxOrDefault(x => x);
			if ((int)m_lastRate <= (int)currentRate) 
			{
				m_lastRate = currentRate;
				m_lastKeepOrUpgrade = now;
			}
			else
			{
				// Fall steps: HANDLING_USER_INPUT to ACTIVE after 0.5 s, ACTIVE to KEEP_ACTIVE at
				// once, KEEP_ACTIVE to NOT_ACTIVE after 3 s, and NOT_ACTIVE to SLEEP after 20 s.
				// The timer is not reset on a fall, so going from ACTIVE to SLEEP takes about 20 s
				// in total, not 23.
				var spanFromLastKeepOrUpgrade = now - m_lastKeepOrUpgrade;
				if (m_lastRate == State.HANDLING_USER_INPUT && spanFromLastKeepOrUpgrade > 0.5f)
				{
					m_lastRate = State.ACTIVE;
				}
				else if (m_lastRate == State.ACTIVE)
				{
					m_lastRate = State.KEEP_ACTIVE;
				}
				else if (m_lastRate == State.KEEP_ACTIVE && spanFromLastKeepOrUpgrade > 3f)
				{
					m_lastRate = State.NOT_ACTIVE;
				}
				else if (m_lastRate == State.NOT_ACTIVE && spanFromLastKeepOrUpgrade > 20f)
				{
					m_lastRate = State.SLEEP;
				}
			}
			
			// With SetMaxRate(20) and ACTIVE, the target is min(30, 20) = 20.
			Application.targetFrameRate = (int)Mathf.Min (GetRateValue (m_lastRate), m_maxRate);
		}

		protected float GetRateValue(State state)
		{
			switch(state)
			{
			case State.HANDLING_USER_INPUT:
				return 30;
			case State.KEEP_ACTIVE:
			case State.ACTIVE:
				return 30;
			case State.NOT_ACTIVE:
				return 15;
			case State.SLEEP:
				return 10;
			default:
				throw new System.InvalidOperationException();
			}
		}
	}
}
