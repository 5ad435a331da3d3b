namespace President.ViewModels
{
	/// <summary>
	/// パブリックアカウント用のアカウント情報管理用ViewModel
	/// </summary>
	internal class GoogleAccountViewModel : ViewModel
	{
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GoogleAccountViewModel(GoogleAccount account , ViewModel parent) : base(parent)
		{
			// The shown email is the account's name, and the account itself is kept for selection.
			this.account = account;
		}
		/// <summary>
		/// パブリックアカウント管理クラス
		/// </summary>
		public GoogleAccount account{ get; private set;}
		
		
		
		/// <summary>
		/// パブリックアカウント（email）
		/// </summary>
		public string email{ get { return account.name; } }
	}
}
