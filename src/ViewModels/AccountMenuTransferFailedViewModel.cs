namespace President.ViewModels
{
	/// <summary>
	/// アカウントメニュー 引き継ぎ失敗 ViewModel
	/// </summary>
	public class AccountMenuTransferFailedViewModel : BasicViewModel
	{
		/// <summary>
		/// 「プラットフォーム端末かiPhone端末で再登録」確認
		/// </summary>
		public event Command OnRegister;

		/// <summary>
		/// タイトル
		/// </summary>
		public string title {
			// All three texts pass the auth service name into their message, so the wording
			// follows whichever service AccountUtil reports.
			get { return Msg (Message.Common_msg.AUTH_CONNECT_DEVICE_FAILED_TITLE, AccountUtil.GetAuthServiceName()); }
		}

		/// <summary>
		/// 説明
		/// </summary>
		public string description {
			get { return Msg (Message.Common_msg.AUTH_CONNECT_DEVICE_FAILED_DESCRIPTION, AccountUtil.GetAuthServiceName()); }
		}

		/// <summary>
		/// ボタン文言
		/// </summary>
		public string buttonTitle {
			get { return Msg (Message.Common_msg.AUTH_REGISTER_PLATFORM, AccountUtil.GetAuthServiceName()); }
		}
	}
}
