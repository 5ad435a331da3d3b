/*
 * Password-change screen that adds the current-password input to the registration inputs, storing
 * it in the AccountChangePasswordInfo.
 */
using President.Models;

namespace President.ViewModels
{
    /// <summary>
    /// 特殊アカウント パスワード変更ViewModel
    /// </summary>
    public class ChangePasswordViewModel : AdvancedRegistrationViewModel
	{
		/// <summary>
		/// 「現在のパスワード入力」確認
		/// </summary>
		public CommandWithArg OnInputCurrentPassword;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ChangePasswordViewModel (AccountChangePasswordInfo info) : base (info) 
		{
			OnInputCurrentPassword += _OnInputCurrentPassword;
		}

		/// <summary>
		/// The constructor only accepts AccountChangePasswordInfo, so this cast yields the same
		/// info object.
		/// </summary>
		void _OnInputCurrentPassword (object _input)
		{
			(m_info as AccountChangePasswordInfo).currentPassword = (string)_input;
		}
	}
}
