namespace President.ViewModels
{
	/// <summary>
	/// アカウントメニュー 引き継ぎコード入力 ViewModel
	/// </summary>
	public class AccountMenuInputCodeViewModel : BasicViewModel
	{
		/// <summary>
		/// 決定
		/// </summary>
		public event Command OnOk = () => { };

		/// <summary>
		/// 入力されたコード
		/// </summary>
		public string code { get; private set; }

		public AccountMenuInputCodeViewModel()
		{
			code = string.Empty;
		}

		/// <summary>
		/// コード入力 (引数は入力文字列)
		/// </summary>
		protected void OnInputCode(object arg)
		{
			code = arg as string ?? string.Empty;
			SetDirty();
		}
	}
}
