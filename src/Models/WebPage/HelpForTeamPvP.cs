namespace President.Models.WebPage
{
	/// <summary>
	/// Web page entry for the help of a team match, at the path the session names.
	/// </summary>
	public struct HelpForTeamPvP : IWebPage
	{
		private readonly string m_path;

		public HelpForTeamPvP(string path)
		{
			m_path = path;
		}

		public string path
		{
			get { return m_path; }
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
