using UnityEngine;

namespace President
{
	/// <summary>
	/// Builds the WWW that fetches a versioned file: the version goes in the query, so a new
	/// version is never answered from a cache.
	/// </summary>
	public static class WWWHelper
	{
		public static WWW Create(string url, int version)
		{
			return new WWW(url + (url.Contains("?") ? "&" : "?") + "v=" + version);
		}
	}
}
