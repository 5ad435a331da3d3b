/*
 * Web page entry for the licence page. It has a fixed path, a localized title and the default
 * panel prefab, and activity is always false.
 */
namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the licences.
	/// </summary>
	public struct License : IWebPage
	{
		public string path
		{
			get { return "/information/license"; }
		}

		public string title
		{
			get { return GameString.GetString(Message.Common_msg.LICENSE); }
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
