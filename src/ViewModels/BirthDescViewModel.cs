namespace President.ViewModels
{
	/// <summary>
	/// 誕生日設定 説明 ViewModel
	/// </summary>
	public class BirthDescViewModel : ViewModel
	{
		/// <summary>
		/// 入力へ進む
		/// </summary>
		public Command OnNext = () => { };

		/// <summary>
		/// 閉じる
		/// </summary>
		public Command OnClose = () => { };
	}
}
