namespace President.ViewModels
{
	/// <summary>
	/// アカウントメニュー ゲームサービスと端末引き継ぎの選択 ViewModel
	/// </summary>
	public class AccountMenuSelectDeviceViewModel : BasicViewModel
	{

		/// <summary>
		/// プラットフォーム
		/// </summary>
		public event Command OnPlatformDevice;

		/// <summary>
		/// 端末
		/// </summary>
		public event Command OnOtherDevice;

		/// <summary>
		/// プラットフォーム文言
		/// </summary>
		public string platformDeviceButtonText
		{
			// The device name from AccountUtil fills the message's placeholder, so the label
			// follows the current platform.
			get { return Msg (Message.Common_msg.AUTH_CONNECT_DEVICE_PLATFORM_DEVICE, AccountUtil.GetAuthDeviceName()); }
		}
	}
}
