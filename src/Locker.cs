using System;

namespace President
{
	/// <summary>
	/// A counting lock: locked while Lock has been called more often than Unlock. The optional
	/// callback runs each time the locked state flips.
	/// </summary>
	public class Locker
	{
		private static readonly Logger logger = new Logger("president.locker");

		private readonly Action m_onChange;
		private int m_count;
		private string m_label = string.Empty;

		public Locker()
		{
		}

		public Locker(Action onChange)
		{
			m_onChange = onChange;
		}

		public Locker SetLabel(string label)
		{
			m_label = label;
			return this;
		}

		public string label { get { return m_label; } }

		public bool isLocked { get { return m_count > 0; } }

		public void Lock()
		{
			m_count++;
			if (m_count == 1 && m_onChange != null)
			{
				m_onChange();
			}
		}

		public void Unlock()
		{
			if (m_count == 0)
			{
				logger.Error("{0}: unlocked while not locked", m_label);
				return;
			}

			m_count--;
			if (m_count == 0 && m_onChange != null)
			{
				m_onChange();
			}
		}

		/// <summary>
		/// Locks only when not locked yet.
		/// </summary>
		public bool TryLock()
		{
			if (isLocked) return false;
			Lock();
			return true;
		}

		/// <summary>
		/// Releases one lock if there is one.
		/// </summary>
		public bool TryUnlock()
		{
			if (!isLocked) return false;
			Unlock();
			return true;
		}

		public override string ToString()
		{
			return string.Format("Locker({0}, {1})", m_label, m_count);
		}
	}
}
