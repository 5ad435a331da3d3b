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
	}
}
