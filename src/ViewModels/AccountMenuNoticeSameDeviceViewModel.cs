namespace President.ViewModels
{
	/// <summary>
	/// アカウントメニュー ゲームサービスでの引き継ぎ案内 ViewModel
	/// </summary>
	public class AccountMenuNoticeSameDeviceViewModel : BasicViewModel
	{
		/// <summary>
		/// タイトル
		/// </summary>
		public string title
		{
			get { return Msg(Message.Common_msg.AUTH_CONNECT_DEVICE_PLATFORM_TITLE, AccountUtil.GetAuthServiceName()); }
		}

		/// <summary>
		/// 説明
		/// </summary>
		public string description
		{
			get { return Msg(Message.Common_msg.AUTH_CONNECT_DEVICE_PLATFORM_DESCRIPTION, AccountUtil.GetAuthServiceName()); }
		}
	}
}
