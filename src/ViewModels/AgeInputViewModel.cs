namespace President.ViewModels
{
	/// <summary>
	/// 年齢入力 ViewModel。年齢帯を選んでから閉じると確定する
	/// </summary>
	public class AgeInputViewModel : BasicViewModel
	{
		/// <summary>
		/// 10歳の区分
		/// </summary>
		public event Command On10 = () => { };

		/// <summary>
		/// 15歳の区分
		/// </summary>
		public event Command On15 = () => { };

		/// <summary>
		/// 20歳の区分
		/// </summary>
		public event Command On20 = () => { };
	}
}
