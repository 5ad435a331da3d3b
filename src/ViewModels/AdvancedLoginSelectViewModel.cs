namespace President.ViewModels
{
	/// <summary>
	/// アカウントメニューアドバンスド ログイン方法の確認ViewModel
	/// </summary>
	public class AdvancedLoginSelectViewModel : BasicViewModel
	{
		/// <summary>
		/// 「通常アカウントでログイン」確認
		/// </summary>
		public event Command OnPresident;


		/// <summary>
		/// 「パブリックアカウントでログイン」確認
		/// </summary>
		public event Command OnGoogle;


		/// <summary>
		/// 「Facebookアカウントでログイン」確認
		/// </summary>
		public event Command OnFacebook;

		/// <summary>
		/// 「パスワードを忘れた方」確認
		/// </summary>
		public event Command OnForgotPassword;

		/// <summary>
		/// Facebookが使えるか
		/// </summary>
		public bool FBEnabled
		{
			// This reads FacebookController's flag, whereas AccountMenuViewModel.FBEnabled reads
			// the session's disableFb login setting.
			get{ return FacebookController.facebookEnabled; }
		}

	}
}
