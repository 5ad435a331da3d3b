namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the news; a news item opens at its own path, the news list otherwise.
	/// </summary>
	public struct News : IWebPage
	{
		private readonly string m_path;

		public News(string path)
		{
			m_path = path;
		}

		public string path
		{
			get { return string.IsNullOrEmpty(m_path) ? "/information/news" : m_path; }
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
