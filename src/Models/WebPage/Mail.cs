namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the player's mail box.
	/// </summary>
	public struct Mail : IWebPage
	{
		public string path
		{
			get { return "/information/mail"; }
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
