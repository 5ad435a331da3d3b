/*
 * Carries one command per digit key, plus forward and clear, for a room-number pad, along with the
 * number text to show; it holds no digits itself.
 */
namespace President.ViewModels
{
	/// <summary>
	/// 部屋番号の入力 ViewModel。数字キーの入力は状態側で番号にまとめる
	/// </summary>
	public class BattleInputNumberViewModel : BasicViewModel
	{
		/// <summary>
		/// All commands start as no-ops, so a key whose handler was never set does nothing.
		/// </summary>
		public Command OnForward = () => { };
		public Command OnZero = () => { };
		public Command OnOne = () => { };
		public Command OnTwo = () => { };
		public Command OnThree = () => { };
		public Command OnFour = () => { };
		public Command OnFive = () => { };
		public Command OnSix = () => { };
		public Command OnSeven = () => { };
		public Command OnEight = () => { };
		public Command OnNine = () => { };
		public Command OnClear = () => { };

		/// <summary>
		/// 表示する部屋番号 (未入力の桁は "-")
		/// </summary>
		public string partyNumber = string.Empty;
	}
}
