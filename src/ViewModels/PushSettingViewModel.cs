/*
 * Exposes the push-notification settings. Each enabled flag is read from the SettingModel on
 * access, PvP support comes from the global constants, and the three commands are assigned by the
 * owning view.
 */
using President.Models;
using President.Models.Defs;
using Message;

namespace President.ViewModels
{
		public class PushSettingViewModel : BasicViewModel
		{
				private SettingModel m_setting;

				public Command OnSingle;
				public Command OnPvP;
				public Command OnInAppNotification;

				public PushSettingViewModel(SettingModel setting)
				{
						m_setting = setting;
				}

				public bool isSinglePushEnabled
				{
						get {
								return m_setting.enablePush;
						}
				}

				public bool isPvPPushEnabled
				{
						get {
								return m_setting.enablePushPvp;
						}
				}

				public bool isPvPPushSupported
				{
						get {
								return ConstantsDef.Instance.enablePvPNotificationSetting;
						}
				}

				public bool isInAppNotificationEnabled
				{
						get {
								return m_setting.enableInAppNotification;
						}
				}
		}
}
