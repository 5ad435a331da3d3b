namespace President.ViewModels
{
	/// <summary>
	/// ストアレビュー依頼 ViewModel
	/// </summary>
	public class ReviewViewModel : ViewModel
	{
		/// <summary>
		/// レビューする
		/// </summary>
		public event Command OnOk = () => { };

		/// <summary>
		/// あとで
		/// </summary>
		public event Command OnLater = () => { };

		/// <summary>
		/// 今後表示しない
		/// </summary>
		public event Command OnNever = () => { };
	}
}
