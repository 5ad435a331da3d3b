using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace President.Networking
{
	/// <summary>
	/// Keeps the cookies the servers set and gives them back as one Cookie header value.
	/// </summary>
	public class CookieManager : Singleton<CookieManager>
	{
		// Splits a joined Set-Cookie value at the commas that start a new cookie, not at the
		// comma inside an Expires date.
		static readonly Regex s_cookieSeparator = new Regex(@",(?=\s*[^;,=\s]+=)");

		readonly Dictionary<string, string> m_cookies = new Dictionary<string, string>();

		/// <summary>
		/// "name=value; name2=value2", empty when no cookie was set.
		/// </summary>
		public string Cookie
		{
			get
			{
				var pairs = new List<string>();
				foreach (var pair in m_cookies)
				{
					pairs.Add(pair.Key + "=" + pair.Value);
				}
				return string.Join("; ", pairs.ToArray());
			}
		}

		/// <summary>
		/// Takes the cookies of a response's SET-COOKIE header; an empty value removes a cookie.
		/// </summary>
		public void Store(Dictionary<string, string> responseHeaders)
		{
			string header;
			if (responseHeaders == null || !responseHeaders.TryGetValue("SET-COOKIE", out header) || string.IsNullOrEmpty(header))
			{
				return;
			}
			foreach (var cookie in s_cookieSeparator.Split(header))
			{
				var pair = cookie.Split(';')[0].Trim();
				int eq = pair.IndexOf('=');
				if (eq <= 0)
				{
					continue;
				}
				var name = pair.Substring(0, eq).Trim();
				var value = pair.Substring(eq + 1).Trim();
				if (value.Length == 0)
				{
					m_cookies.Remove(name);
				}
				else
				{
					m_cookies[name] = value;
				}
			}
		}
	}
}
