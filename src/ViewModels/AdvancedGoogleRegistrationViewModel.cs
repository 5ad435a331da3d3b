/*
 * Registration screen variant that writes the chosen device account into a
 * RegisterGoogleAccountInfo.
 */
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// パブリックアカウント型特殊ID登録
	/// </summary>
	public class AdvancedGoogleRegistrationViewModel : GoogleAccountsViewModel
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AdvancedGoogleRegistrationViewModel (RegistrationInfo info) : base (info)
		{
		}

		protected override void UpdateAccount (GoogleAccount account)
		{
			// Called from the base class on construction and on each account selection.
			var info = m_info as RegisterGoogleAccountInfo;
			info.account = account;
		}
	}
}
