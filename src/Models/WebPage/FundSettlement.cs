namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the fund settlement notice.
	/// </summary>
	public struct FundSettlement : IWebPage
	{
		public string path
		{
			get { return "/information/fund-settlement"; }
		}

		public string title
		{
			get { return GameString.GetString(Message.Common_msg.FUND_SETTLEMENT); }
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
