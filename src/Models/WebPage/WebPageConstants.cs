namespace President.Models.WebPage
{
	/// <summary>
	/// Panel prefabs the web pages are shown in.
	/// </summary>
	public static class WebPageConstants
	{
		public const string DEFAULT_PREFAB = "WebViewPanel";
		public const string BANNED_PREFAB = "BannedWebViewPanel";
	}
}
