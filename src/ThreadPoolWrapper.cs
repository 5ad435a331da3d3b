using System.Threading;

namespace President
{
	/// <summary>
	/// Runs work on the thread pool. The callback must catch its own exceptions.
	/// </summary>
	public static class ThreadPoolWrapper
	{
		public static bool QueueUserWorkItem(WaitCallback callback)
		{
			return ThreadPool.QueueUserWorkItem(callback);
		}
	}
}
