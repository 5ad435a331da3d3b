using System;
using System.Collections;

namespace President.Models
{
	/// <summary>
	/// Replays the time the player was away, from the last operation up to now: the session's
	/// calculators take every event due in between while the session counts as offline. Use in a
	/// using block around Forwarding.
	/// </summary>
	public class OfflineCalculationContext : IDisposable
	{
		// The replay gives a frame back after this many steps of the clock.
		static readonly TimeSpan Step = TimeSpan.FromMinutes(10);

		readonly DateTime m_from;
		readonly DateTime m_to;
		Session m_session;

		public OfflineCalculationContext(DateTime from, DateTime to)
		{
			m_from = from;
			m_to = to;
		}

		public IEnumerator Forwarding(Session session)
		{
			m_session = session;
			session.calculator.offlineLock.Lock();
			var from = DateTimeUtil.IsValid(m_from) && m_from < m_to ? m_from : m_to;
			for (var time = from; time < m_to; time = time + Step < m_to ? time + Step : m_to)
			{
				session.calculator.Forward(time);
				yield return null;
			}
			session.calculator.Forward(m_to);
		}

		public void Dispose()
		{
			if (m_session != null)
			{
				m_session.calculator.offlineLock.Unlock();
				m_session = null;
			}
		}
	}
}
