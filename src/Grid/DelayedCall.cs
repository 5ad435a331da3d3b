using System;
using System.Collections.Generic;

namespace President.Grid
{
	/// <summary>
	/// Calls that wait until the grid's next update (GridFacade runs them before its other work),
	/// so that a batch of changes made in one frame is handled once.
	/// </summary>
	public static class DelayedCall
	{
		private static readonly Queue<Action> s_calls = new Queue<Action>();

		public static void Schedule(Action call)
		{
			if (call != null) s_calls.Enqueue(call);
		}

		/// <summary>Runs the calls scheduled so far; calls they schedule wait for the next time.</summary>
		public static void Process()
		{
			var count = s_calls.Count;
			for (var i = 0; i < count; i++)
			{
				s_calls.Dequeue()();
			}
		}
	}
}
