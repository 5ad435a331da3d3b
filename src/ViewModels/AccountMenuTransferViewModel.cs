namespace President.ViewModels
{
	/// <summary>
	/// アカウントメニュー 端末引き継ぎ旧／新確認 ViewModel
	/// </summary>
	public class AccountMenuTransferViewModel  : BasicViewModel
	{
		/// <summary>
		/// 新端末での利用
		/// </summary>
		public event Command OnNewDevice;

		/// <summary>
		/// 旧端末での利用
		/// </summary>
		public event Command OnOldDevice;

	}
}
