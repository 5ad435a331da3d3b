namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the help pages.
	/// </summary>
	public struct Help : IWebPage
	{
		public string path
		{
			get { return "/information/help"; }
		}

		public string title
		{
			get { return string.Empty; }
		}

		public string panelPrefab
		{
			get { return WebPageConstants.DEFAULT_PREFAB; }
		}

		public bool activity
		{
			get { return false; }
		}
	}
}
