using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Future;

namespace President.Models
{
	/// <summary>
	/// The calculators of a session: each knows when its next event is due (an attacker's next
	/// strike, a path to recompute, ...) and takes it. Forward takes every event due by a time, in
	/// time order, under a clock set to the event's time. Nothing is taken while the calculators are
	/// locked.
	/// </summary>
	public class SessionCalculator
	{
		/// <summary>
		/// What a calculator offers the session to be driven.
		/// </summary>
		public interface ICalculator
		{
			/// <summary>
			/// When the next event is due; DateTimeUtil.Never when there is none.
			/// </summary>
			DateTime GetNextEventTime();

			/// <summary>
			/// Takes the next event.
			/// </summary>
			void TakeNextEvent();
		}

		// A calculator that keeps finding an event due at once would loop forever; this bounds one
		// Forward.
		const int MaxEventsPerForward = 10000;

		readonly List<IProxyableCalculator> m_calculators = new List<IProxyableCalculator>();
		readonly Locker m_locker = new Locker().SetLabel("calculator");
		readonly Locker m_offlineLock = new Locker().SetLabel("offline");
		readonly Locker m_sessionLocker;

		/// <summary>
		/// Nothing is taken either while the session's own lock is held.
		/// </summary>
		public SessionCalculator(Locker sessionLocker)
		{
			m_sessionLocker = sessionLocker;
		}

		/// <summary>
		/// Locked while the time spent offline is being replayed.
		/// </summary>
		public Locker offlineLock
		{
			get { return m_offlineLock; }
		}

		public bool isLocked
		{
			get { return m_locker.isLocked; }
		}

		public void Lock()
		{
			m_locker.Lock();
		}

		public void Unlock()
		{
			m_locker.Unlock();
		}

		/// <summary>
		/// Releases every lock taken with Lock.
		/// </summary>
		public void Purge()
		{
			while (m_locker.isLocked)
			{
				m_locker.Unlock();
			}
		}

		public void Add(IProxyableCalculator calculator, UserModel user)
		{
			calculator.Setup(user);
			m_calculators.Add(calculator);
		}

		public void Clear()
		{
			m_calculators.Clear();
		}

		/// <summary>
		/// Takes the events due by now.
		/// </summary>
		public void Update()
		{
			Forward(TimeProvider.time);
		}

		/// <summary>
		/// Takes every event due at or before until, earliest first, each under a clock that reads
		/// the event's time.
		/// </summary>
		public void Forward(DateTime until)
		{
			for (int i = 0; i < MaxEventsPerForward && !isLocked && !m_sessionLocker.isLocked; i++)
			{
				var next = m_calculators.OfType<ICalculator>()
					.Select(x => new { calculator = x, time = x.GetNextEventTime() })
					.Where(x => x.time != DateTimeUtil.Never && x.time <= until)
					.OrderBy(x => x.time)
					.FirstOrDefault();
				if (next == null) return;

				TimeProvider.SetDefaultProvider(new ManualTimeProvider(next.time, TimeProvider.defaultProvider));
				try
				{
					next.calculator.TakeNextEvent();
				}
				finally
				{
					TimeProvider.UnsetDefaultProvider();
				}
			}
		}
	}
}
