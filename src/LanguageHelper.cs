using System;
using System.Text;
using Message;

namespace President
{
	/// <summary>
	/// Texts of times, dates and ranks in the language of the game.
	/// </summary>
	public static class LanguageHelper
	{
		/// <summary>
		/// A span in at most units parts, from its largest non-zero unit down (days, hours,
		/// minutes, seconds): with 2, 1 day 3 hours 5 minutes reads as 1 day 3 hours.
		/// </summary>
		public static string FormatTimeSpan(TimeSpan span, int units)
		{
			if (span < TimeSpan.Zero) span = TimeSpan.Zero;

			var parts = new[] {
				new { value = (int)span.TotalDays, format = Common_msg.TIMESPAN_FORMAT_DAY },
				new { value = span.Hours, format = Common_msg.TIMESPAN_FORMAT_HOUR },
				new { value = span.Minutes, format = Common_msg.TIMESPAN_FORMAT_MIN },
				new { value = span.Seconds, format = Common_msg.TIMESPAN_FORMAT_SEC },
			};

			var first = Array.FindIndex(parts, x => x.value > 0);
			if (first < 0)
			{
				return string.Format(GameString.GetString(Common_msg.TIMESPAN_FORMAT_SEC), 0);
			}

			var text = new StringBuilder();
			for (int i = first; i < parts.Length && i < first + units; i++)
			{
				if (parts[i].value == 0) continue;
				text.Append(string.Format(GameString.GetString(parts[i].format), parts[i].value));
			}
			return text.ToString();
		}

		/// <summary>
		/// A span as a clock: "h:mm:ss", or "mm:ss" under an hour.
		/// </summary>
		public static string FormatTimeSpanSimple(TimeSpan span)
		{
			if (span < TimeSpan.Zero) span = TimeSpan.Zero;

			var hours = (int)span.TotalHours;
			return hours > 0
				? string.Format("{0}:{1:D2}:{2:D2}", hours, span.Minutes, span.Seconds)
				: string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
		}

		public static string FormatDateTime(DateTime time)
		{
			return time.ToString("yyyy/MM/dd HH:mm");
		}

		/// <summary>
		/// A date in short: month and day.
		/// </summary>
		public static string FormatDateTimeSort(DateTime time)
		{
			return time.ToString("MM/dd");
		}

		/// <summary>
		/// The ordinal ending of a rank: 1st, 2nd, 3rd, 4th, 11th, 21st...
		/// </summary>
		public static string GetNumberSuffix(int number)
		{
			var n = Math.Abs(number);
			if (n % 100 >= 11 && n % 100 <= 13) return "th";

			switch (n % 10)
			{
			case 1: return "st";
			case 2: return "nd";
			case 3: return "rd";
			default: return "th";
			}
		}
	}
}
