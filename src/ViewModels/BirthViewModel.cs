namespace President.ViewModels
{
	/// <summary>
	/// 誕生日 入力 ViewModel
	/// </summary>
	public class BirthViewModel : ViewModel
	{
		/// <summary>
		/// 確認へ進む
		/// </summary>
		public Command OnNext = () => { };

		/// <summary>
		/// 閉じる
		/// </summary>
		public Command OnClose = () => { };

		public BirthViewModel(bool isChange)
		{
			this.isChange = isChange;
		}

		/// <summary>
		/// 登録済みの誕生日を変更するか (false は初回の登録)
		/// </summary>
		public bool isChange { get; private set; }
	}
}
