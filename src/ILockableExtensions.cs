/*
 * Shortcuts that forward to an ILockable's locker, plus a filter that keeps only unlocked items.
 */
using System.Collections.Generic;
using System.Linq;

namespace President
{
	public static class ILockableExtensions
	{
		public static void Lock(this ILockable lockable)
		{
			lockable.locker.Lock();
		}

		public static void Unlock(this ILockable lockable)
		{
			lockable.locker.Unlock();
		}

		public static bool IsLocked(this ILockable lockable)
		{
			return lockable.locker.isLocked;
		}

		/// <summary>
		/// The ones that are not locked.
		/// </summary>
		public static IEnumerable<T> Unlocked<T>(this IEnumerable<T> lockables) where T : ILockable
		{
			// Deferred: each item's lock state is checked when the result is enumerated, not when
			// this method is called.
			return lockables.Where(x => !x.IsLocked());
		}
	}
}
