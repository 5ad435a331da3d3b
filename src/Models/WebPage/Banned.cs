/*
 * Describes the ban information web page: fixed path, empty title, ban panel prefab, activity off.
 */
namespace President.Models.WebPage
{
	public struct Banned : IWebPage
	{
		public string path
		{
			get { return "/information/ban"; }
		}

		public string title
		{
			get { return string.Empty; }
		}

		public string panelPrefab
		{
			get { return WebPageConstants.BANNED_PREFAB; }
		}

		public bool activity
		{
			get { return false; }
		}
	}
}
