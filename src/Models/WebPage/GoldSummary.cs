/*
 * Describes the gold summary web page: fixed path, localized title from the message table, default
 * panel prefab, activity off.
 */
namespace President.Models.WebPage
{
	public struct GoldSummary : IWebPage
	{
		public string path
		{
			get { return "/information/gold-summary"; }
		}

		public string title
		{
			get { return GameString.GetString(Message.Common_msg.GOLD_SUMMARY); }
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
