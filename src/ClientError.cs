using System;

namespace President
{
	/// <summary>
	/// An error raised on the client, with the exception that caused it when there is one.
	/// </summary>
	public class ClientError : Error
	{
		private readonly Exception m_exception;

		/// <summary>
		/// A failure of the game's own code: critical.
		/// </summary>
		public ClientError(string message)
			: this(message, ErrorType.CRITICAL, false, null, ClientErrorCode.NONE)
		{
		}

		public ClientError(string message, ErrorType type, bool updateRequest, Exception exception, ClientErrorCode code)
			: base(type, message, code == ClientErrorCode.NONE ? string.Empty : string.Format("({0})", code), updateRequest)
		{
			m_exception = exception;
		}

		public override string ToString()
		{
			if (m_exception == null) {
				return base.ToString();
			}
			return string.Format("{0}\n{1}", base.ToString(), m_exception);
		}
	}
}
