/*
 * Login screen for special accounts that records the selected device account only when the shared
 * info is a GoogleLoginAccountInfo.
 */
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 特殊アカウント ログインViewModel
	/// </summary>
	public class AdvancedLoginViewModel : GoogleAccountsViewModel
	{
		/// <summary>
		/// 「パスワード・合言葉を忘れる人」確認
		/// </summary>
		public Command OnForgotPassword;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AdvancedLoginViewModel (RegistrationInfo info, bool isGoogleAccount) : base (info)
		{
			// Runs after the base constructor has already called UpdateAccount with the first
			// device account.
			this.isGoogleAccount = isGoogleAccount;
			
		}
		/// <summary>
		/// パブリックアカウントか
		/// </summary>
		public bool isGoogleAccount{ get; private set; }

		public bool isAndroid{
			get{ return Native.isAndroid; }
		}

		protected override void UpdateAccount (GoogleAccount account)
		{
			// For any other info type the account is ignored.
			var info = m_info as GoogleLoginAccountInfo;
			if(info != null){
				info.account = account;
			}
		}
	}
}
