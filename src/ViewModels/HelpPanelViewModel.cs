namespace President.ViewModels
{
	/// <summary>
	/// ヒント (遊び方) パネルの ViewModel。ページをめくって読む
	/// </summary>
	public class HelpPanelViewModel : BasicViewModel
	{
		int m_page;

		public HelpPanelViewModel(int page)
		{
			m_page = page;
		}

		/// <summary>
		/// 表示中のページ
		/// </summary>
		public int page { get { return m_page; } }

		void OnNextPage()
		{
			m_page++;
			SetDirty();
		}

		void OnPrevPage()
		{
			if (m_page > 0) m_page--;
			SetDirty();
		}
	}
}
