using System.Collections.Generic;

namespace President
{
	/// <summary>
	/// Remembers the locks it took, so that each is released once and all can be released together.
	/// </summary>
	public class LockerController
	{
		private readonly List<Locker> m_lockers = new List<Locker>();

		public bool isEmpty { get { return m_lockers.Count == 0; } }

		public void Lock(Locker locker)
		{
			locker.Lock();
			m_lockers.Add(locker);
		}

		public void Lock(ILockable lockable)
		{
			Lock(lockable.locker);
		}

		/// <summary>
		/// Releases the locker if this controller holds a lock on it.
		/// </summary>
		public bool Unlock(Locker locker)
		{
			if (!m_lockers.Remove(locker)) return false;
			locker.Unlock();
			return true;
		}

		public bool Unlock(ILockable lockable)
		{
			return Unlock(lockable.locker);
		}

		public void UnlockAll()
		{
			for (int i = m_lockers.Count - 1; i >= 0; i--)
			{
				m_lockers[i].Unlock();
			}
			m_lockers.Clear();
		}
	}
}
