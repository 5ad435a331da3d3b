/*
 * Toggles three notification settings. Each tap sends the opposite of the current value, with
 * retry, under a panel lock and the network wrapper. The response handler then flips the local
 * flag, refreshes the view model and shows an enabled or disabled message. Push and PvP changes
 * are also passed to the local notification manager. The settings are read fresh from the current
 * login model each time, and if none are available, entering the state returns at once to setup.
 */
using M = President.Models;
using President.Networking;
using President.ViewModels;
using President.Models.Apis.SetUp;



namespace President.App.MainStates.SetUpStates
{
	public class PushSettingsState : Base
	{
		/// <summary>
		/// The settings are re-read on every access and are null when the current login model is
		/// not a PlayingLoginModel.
		/// </summary>
		M.SettingModel setting
		{
			get
			{
				var loginModel = manager.currentLoginModel as M.PlayingLoginModel;
				if ( loginModel == null ) {
					return null;
				}
				return loginModel.setting;
			}
		}
		
		protected override void EnterImpl()
		{
			if (setting == null) {
				Enter<SetUpState>( );
				return;	
			}
			
			m_vm = new PushSettingViewModel(setting);
			m_vm.OnRequestBack += Close;
			m_vm.OnRequestClose += Close;
			m_vm.OnSingle += OnSingle;
			m_vm.OnPvP += OnPvP;
			m_vm.OnInAppNotification += OnInAppNotification;
			
			m_panel = panels.Show<BasicPanel>("PushSettingsPanel", m_vm);
		}
		
		private void OnSingle()
		{
			// The request carries the negated value, and the local flag stays unchanged until the
			// server accepts it.
			bool isEnable = !setting.enablePush;
			WithPanelLock(m_panel, WithNetwork( new SetPush(isEnable).RequestWithRetry( HandleSinglePushResponse) ));
		}
		
		private void OnPvP()
		{
			bool isEnable = !setting.enablePushPvp;
			WithPanelLock(m_panel, WithNetwork( new SetPushPvp(isEnable).RequestWithRetry( HandlePvPPushResponse) ));
		}

		private void OnInAppNotification()
		{
			bool isEnable = !setting.enableInAppNotification;
			WithPanelLock(m_panel, WithNetwork( new SetInAppNotification(isEnable).RequestWithRetry( HandleInAppNotificationResponse) ));
		}
		
		
		private void HandleSinglePushResponse(Error error, M.Empty model)
		{
			if (! error.hasError ) {
				// The flag is flipped here rather than set from the sent value; for example,
				// enablePush false sends true, and on success false becomes true.
				setting.enablePush = ! setting.enablePush;
				m_vm.SetDirty();
				
				string settingChangeString = GetPushSettingChangeString(setting.enablePush,
													GameString.GetString( Message.Common_msg.OPTION_NOTIFICATION_SINGLE ));
				
				gameUI.ShowAlertDialog(settingChangeString ,() => {});
				// Both push flags are passed together so local notifications follow the current
				// pair.
				Singleton<LocalNotificationManager>.Instance.SetSetting( setting.enablePush, setting.enablePushPvp );
			}
			else {
				gameUI.ShowAlertDialog( error.message, () => {} );
			}
		}
		
		private void HandlePvPPushResponse(Error error, M.Empty model)
		{
			if ( ! error.hasError ) {
				setting.enablePushPvp = ! setting.enablePushPvp;
				m_vm.SetDirty();
				
				string settingChangeString = GetPushSettingChangeString(setting.enablePushPvp,
													GameString.GetString( Message.Common_msg.OPTION_NOTIFICATION_PVP ));
				
				gameUI.ShowAlertDialog( settingChangeString, () => {} );
				Singleton<LocalNotificationManager>.Instance.SetSetting( setting.enablePush, setting.enablePushPvp );
			}
			else {
				gameUI.ShowAlertDialog( error.message, () => {} );
			}
		}

		private void HandleInAppNotificationResponse(Error error, M.Empty model)
		{
			if ( ! error.hasError ) {
				// The in-app setting does not update the local notification manager.
				setting.enableInAppNotification = ! setting.enableInAppNotification;
				m_vm.SetDirty();
				
				string settingChangeString = GetPushSettingChangeString(setting.enableInAppNotification,
													GameString.GetString( Message.Common_msg.OPTION_NOTIFICATION_IN_APP ));
				
				gameUI.ShowAlertDialog( settingChangeString, () => {} );
			}
			else {
				gameUI.ShowAlertDialog( error.message, () => {} );
			}
		}
		
		/// <summary>
		/// Inserts pushTypeName into the enable format when enable is true, otherwise into the
		/// disable format.
		/// </summary>
		private string GetPushSettingChangeString(bool enable, string pushTypeName)
		{
			if ( enable ) {
				return string.Format(GameString.GetString(Message.Common_msg.OPTION_NOTIFICATION_ENABLE), pushTypeName);
			}
			return string.Format(GameString.GetString(Message.Common_msg.OPTION_NOTIFICATION_DISABLE), pushTypeName);
		}
		
		public override void OnBack() { Close(); }
		
		private void Close()
		{
			Enter<SetUpState>();
		}
	
		PushSettingViewModel m_vm;
		BasicPanel m_panel;
	}
}
