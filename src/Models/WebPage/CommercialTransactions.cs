namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the commercial transactions notice.
	/// </summary>
	public struct CommercialTransactions : IWebPage
	{
		public string path
		{
			get { return "/information/commercial-transactions"; }
		}

		public string title
		{
			get { return GameString.GetString(Message.Common_msg.COMMERCIAL_TRANSACTIONS); }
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
