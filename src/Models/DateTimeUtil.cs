using System;

namespace President.Models
{
	/// <summary>
	/// Marker times and conversions for the models' DateTime values.
	/// </summary>
	public static class DateTimeUtil
	{
		/// <summary>
		/// A time that never comes.
		/// </summary>
		public static readonly DateTime Never = DateTime.MaxValue;

		/// <summary>
		/// A time not set yet, before any real one; also the value of a DateTime left at default.
		/// </summary>
		public static readonly DateTime NotStarted = DateTime.MinValue;

		private static readonly DateTime s_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Seconds since 1970-01-01 00:00 UTC, as a UTC time.
		/// </summary>
		public static DateTime FromUnixTimeStamp(long seconds)
		{
			return s_unixEpoch.AddSeconds(seconds);
		}

		/// <summary>
		/// True for a real time: neither NotStarted (or unset) nor Never.
		/// </summary>
		public static bool IsValid(DateTime time)
		{
			return time != NotStarted && time != Never;
		}
	}
}
