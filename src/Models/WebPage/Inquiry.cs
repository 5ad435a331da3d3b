namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the inquiry form.
	/// </summary>
	public struct Inquiry : IWebPage
	{
		public string path
		{
			get { return "/information/inquiry"; }
		}

		public string title
		{
			get { return GameString.GetString(Message.Common_msg.INQUIRY); }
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
