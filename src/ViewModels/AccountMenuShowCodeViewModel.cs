using System;
using President.Views;

namespace President.ViewModels
{
	/// <summary>
	/// アカウントメニュー 引き継ぎコード表示 ViewModel
	/// </summary>
	public class AccountMenuShowCodeViewModel : BasicViewModel
	{
		DateTime m_expireAt;
		string m_code;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AccountMenuShowCodeViewModel (string code, DateTime expireAt)
		{
			m_code = code;
			m_code = code;
			m_expireAt = expireAt;
		}

		/// <summary>
		/// 有効なコード
		/// </summary>
		public string code {
			get { return m_code;}
		}

		/// <summary>
		/// 残り時間
		/// </summary>
		public string remaining {
			// This is recomputed on every read against TimeProvider.time, and one second is added
			// first, so 59.4 s left is formatted as 60.4 s.
			get { return TimeFormatter.FormatTimeSpanForBuildingCategoryInfo(m_expireAt - TimeProvider.time + TimeSpan.FromSeconds (1.0));}
		}

	}
}
