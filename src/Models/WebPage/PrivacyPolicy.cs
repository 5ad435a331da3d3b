namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the privacy policy.
	/// </summary>
	public struct PrivacyPolicy : IWebPage
	{
		public string path
		{
			get { return "/information/privacy-policy"; }
		}

		public string title
		{
			get { return GameString.GetString(Message.Common_msg.PRIVACY_POLICY); }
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
