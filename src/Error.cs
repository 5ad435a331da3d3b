using System;

namespace President
{
	/// <summary>
	/// An error: the "error" field of a server response, or one raised on the client. The static
	/// instances are shared and never change.
	/// </summary>
	public class Error
	{
		public static readonly Error None = new Error(ErrorType.NONE, string.Empty);
		public static readonly Error Unknown = new Error(ErrorType.UNKNOWN, "Unknown error.");
		public static readonly Error SimulatedError = new Error(ErrorType.UNKNOWN, "Simulated network error.");
		public static readonly Error DefDownloadError = new Error(ErrorType.CRITICAL, "Failed to download the game data.");
		public static readonly Error AssetLoadingError = new Error(ErrorType.CRITICAL, "Failed to load the game data.");

		/// <summary>
		/// An error object that names no type is an unknown error, not none.
		/// </summary>
		[SerializableField("type"), Optional]
		protected ErrorType m_type = ErrorType.UNKNOWN;

		[SerializableField("message"), Optional]
		protected string m_message = string.Empty;

		/// <summary>
		/// Shown after the message, e.g. "(E1203)".
		/// </summary>
		[SerializableField("code"), Optional]
		protected string m_code = string.Empty;

		/// <summary>
		/// The server asks for a newer client: the dialog then opens the store page.
		/// </summary>
		[SerializableField("updateRequest"), Optional]
		protected bool m_updateRequest;

		protected Error()
		{
		}

		public Error(ErrorType type, string message, string code = "", bool updateRequest = false)
		{
			m_type = type;
			m_message = message ?? string.Empty;
			m_code = code ?? string.Empty;
			m_updateRequest = updateRequest;
		}

		public ErrorType type { get { return m_type; } }
		public string message { get { return m_message; } }
		public string code { get { return m_code; } }

		public bool hasError { get { return m_type != ErrorType.NONE; } }

		/// <summary>
		/// Every error but a warning is critical.
		/// </summary>
		public bool hasCriticalError { get { return hasError && m_type != ErrorType.WARNING; } }

		public bool hasUpdateRequest { get { return m_updateRequest; } }

		public static Error CreateUnknown(string message)
		{
			return new Error(ErrorType.UNKNOWN, message);
		}

		public static Error CreateFailedToDeserialize(Exception exception)
		{
			return new ClientError("Failed to read the server response.", ErrorType.UNKNOWN, false, exception, ClientErrorCode.NONE);
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}{2}", m_type, m_message, m_code);
		}
	}
}
