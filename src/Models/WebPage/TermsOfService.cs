namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the terms of service.
	/// </summary>
	public struct TermsOfService : IWebPage
	{
		public string path
		{
			get { return "/information/terms"; }
		}

		public string title
		{
			get { return GameString.GetString(Message.Common_msg.TERMS_OF_SERVICE); }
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
