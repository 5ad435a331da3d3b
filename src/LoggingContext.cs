using System;
using System.Collections.Generic;

namespace President
{
	/// <summary>
	/// Names the object the logs written inside a using block are about: Logging.Debug puts it
	/// before its message. Contexts nest.
	/// </summary>
	public class LoggingContext : IDisposable
	{
		[ThreadStatic]
		private static Stack<object> s_contexts;

		public LoggingContext(object context)
		{
			if (s_contexts == null) s_contexts = new Stack<object>();
			s_contexts.Push(context);
		}

		/// <summary>
		/// The innermost context, or null outside any.
		/// </summary>
		public static object current
		{
			get { return s_contexts != null && s_contexts.Count > 0 ? s_contexts.Peek() : null; }
		}

		public void Dispose()
		{
			if (s_contexts != null && s_contexts.Count > 0) s_contexts.Pop();
		}
	}
}
