namespace President.ViewModels
{
	/// <summary>
	/// 来訪者・誕生日 確認 ViewModel
	/// </summary>
	public class VisitorConfirmViewModel : ViewModel
	{
		/// <summary>
		/// 決定
		/// </summary>
		public Command OnNext = () => { };

		/// <summary>
		/// 戻る
		/// </summary>
		public Command OnClose = () => { };
	}
}
