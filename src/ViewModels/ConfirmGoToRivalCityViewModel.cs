using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// ライバル都市へ攻めに行くかの確認 ViewModel
	/// </summary>
	public class ConfirmGoToRivalCityViewModel : ViewModel
	{
		public event Command OnOk = () => { };
		public event Command OnCancel = () => { };

		/// <summary>
		/// The player's own shield still holds; attacking gives it up.
		/// </summary>
		public bool hasShield
		{
			get
			{
				var loginModel = Session.current.sourceLoginModel as SingleLoginModel;
				return loginModel != null && TimeProvider.time < loginModel.shield.expireAt;
			}
		}
	}
}
