using System;
using System.Text.RegularExpressions;

namespace President
{
	public static class StringExtensions
	{
		/// <summary>
		/// Resolves the plural marker "(s)" of a localized text for the count: "s" for any count
		/// but one, the singular form otherwise. A text without the marker is returned as it is.
		/// </summary>
		public static string AddPlural(this string text, long count, string singular = "")
		{
			if (string.IsNullOrEmpty(text)) return text;
			return text.Replace("(s)", count == 1 ? singular : "s");
		}

		/// <summary>
		/// The text up to the first white space.
		/// </summary>
		public static string GetFirstWord(this string text)
		{
			if (string.IsNullOrEmpty(text)) return text;

			var words = text.Trim().Split(new[] { ' ', '\t', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			return words.Length > 0 ? words[0] : string.Empty;
		}

		/// <summary>
		/// The text without its markup tags (such as "&lt;color=red&gt;").
		/// </summary>
		public static string StripTagsRegex(this string text)
		{
			if (string.IsNullOrEmpty(text)) return text;
			return Regex.Replace(text, @"</?[a-zA-Z]+(=[^<>]*)?>", string.Empty);
		}
	}
}
