namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the gold terms of service.
	/// </summary>
	public struct GoldTOS : IWebPage
	{
		public string path
		{
			get { return "/information/gold-terms"; }
		}

		public string title
		{
			get { return GameString.GetString(Message.Common_msg.GOLD_TERMS); }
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
