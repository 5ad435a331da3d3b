namespace President.ViewModels
{
	/// <summary>
	/// 保護者パスワード 入力 ViewModel (設定・解除・確認で共通)
	/// </summary>
	public class SecurityViewModel : BasicViewModel
	{
		/// <summary>
		/// パスワード入力 (引数は入力文字列)
		/// </summary>
		public event CommandWithArg OnInputPassword = (_) => { };

		/// <summary>
		/// 確認用パスワード入力 (引数は入力文字列)
		/// </summary>
		public event CommandWithArg OnInputConfirmPassword = (_) => { };

		/// <summary>
		/// 決定
		/// </summary>
		public event Command OnOk = () => { };
	}
}
