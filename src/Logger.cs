namespace President
{
	/// <summary>
	/// A named log channel: each message goes to UnityEngine.Debug as "[name] message". A message
	/// with arguments is a string.Format pattern; one without is written as it is.
	/// </summary>
	public class Logger
	{
		private readonly string m_prefix;

		public Logger(string name)
		{
			m_prefix = "[" + name + "] ";
		}

		private Logger(Logger parent, string prefix)
		{
			m_prefix = parent.m_prefix + prefix;
		}

		/// <summary>
		/// The same channel with the context number (such as a request's) before each message.
		/// </summary>
		public Logger Prefix(int context)
		{
			return new Logger(this, "[" + context + "] ");
		}

		public void Debug(string format, params object[] args)
		{
			UnityEngine.Debug.Log(Format(format, args));
		}

		public void Warning(string format, params object[] args)
		{
			UnityEngine.Debug.LogWarning(Format(format, args));
		}

		public void Error(string format, params object[] args)
		{
			UnityEngine.Debug.LogError(Format(format, args));
		}

		private string Format(string format, object[] args)
		{
			return m_prefix + (args == null || args.Length == 0 ? format : string.Format(format, args));
		}
	}
}
