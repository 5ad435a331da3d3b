

/*
 * Three states inside the setup flow: an idle state and two states that turn a parental password
 * on or off. Each of the two active states builds a SecurityViewModel, wires its events to
 * handlers that record the typed text, shows its panel on entry and hides it on leave. Back and
 * close both return to the idle state. OK checks the input locally first, then sends the request
 * through the manager's network and panel-lock wrappers. On success, the alert's callback sets
 * settings.enableSecurity, marks the manager dirty and closes.
 */
using President.Models;
using President.Models.Apis;
using President.Models.Apis.SetUp;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates.InternalStates
{
	/// <summary>
	/// Empty state that both security states enter when they close.
	/// </summary>
	public class OffState : Base
	{	}
	
	
	public class SecurityOnState : Base
	{
		protected override void EnterImpl()
		{
			m_viewModel = new SecurityViewModel();
			m_viewModel.OnRequestBack += OnClose;
			m_viewModel.OnRequestClose += OnClose;
			m_viewModel.OnInputPassword += OnNewPassword;
			m_viewModel.OnInputConfirmPassword += OnConfirmPassword;
			m_viewModel.OnOk += OnSecurityOnOK;

			// The panel is kept so that LeaveImpl can hide it and the panel lock can target it
			// during the request.
			m_panel = manager.panels.Show<PanelSecurityOn>("SecurityOnPanel", m_viewModel);
		}

		protected override void OnBack() { OnClose(); }
		
		private void OnClose()
		{
			Enter<OffState>();
		}
		
		private void OnNewPassword(object input)
		{
			m_password = (string)input;
		}
		
		private void OnConfirmPassword(object input)
		{
			m_confirmPassword = (string)input;
		}
		
		private void OnSecurityOnOK()
		{
			// The checks run in order and the first one that fails shows its alert and stops; for
			// example "abc" passes the empty check but fails the length check because 3 < 4.
			if(string.IsNullOrEmpty(m_password))
			{
				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_PASSWORD), () => { });
				return;
			}
			if(m_password.Length < 4)
			{
				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.OPTION_SAFETY_PASSWORD_INVALID), () => { });
				return;
			}
			// If the confirm field was never typed in, it is still null, which never equals a
			// non-empty password, so that case stops here too.
			if(m_password != m_confirmPassword)
			{
				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.REGISTER_ERROR_PASSWORD_NOT_MATCH), () => { });
				return;
			}
			
			// Both the password and its confirmation are sent, wrapped so the panel stays locked
			// while the network request runs.
			manager.WithPanelLock( m_panel, manager.WithNetwork(new SetParentalPassword(m_password, m_confirmPassword).Request(HandleSetPasswordResponse)));
		}
		
		private void HandleSetPasswordResponse(Error error, SuccessModel success)
		{
			if(! error.hasError ){
				if ( success.success == true ) {
					// The flag is set, the manager marked dirty and the state closed only in the
					// alert's callback, after the user dismisses the dialog.
					gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.OPTION_SAFETY_ENABLED), () => { 
						manager.settings.enableSecurity = true; 
						manager.SetDirty();
						OnClose();
					});
				}
				else {
					// This one server reason is mapped to a localized message; any other reason
					// text is shown as it arrives.
					if ( success.reason == "ERR_PASSWORD_INVALID" ) {
						gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.REGISTER_ERROR_PASSWORD_NOT_MATCH), () => { });
					}
					else {
						gameUI.ShowAlertDialog( success.reason, () => { });
					}
				}
			}
			else {
				// A request-level error shows its message, and the state and settings stay as they
				// were.
				gameUI.ShowAlertDialog( error.message, () => { });
			}
		}
		
		protected override void LeaveImpl()
		{
			panels.Hide (m_panel);
		}
		
		SecurityViewModel m_viewModel;
		private PanelSecurityOn m_panel;
		string m_password;
		string m_confirmPassword;
	}
	
	public class SecurityOffState : Base
	{
		protected override void EnterImpl()
		{
			m_viewModel = new SecurityViewModel();
			m_viewModel.OnRequestBack += OnClose;
			m_viewModel.OnRequestClose += OnClose;
			m_viewModel.OnInputPassword += OnInputPassword;
			m_viewModel.OnOk += OnSecurityOnOK;
			
			m_panel = panels.Show<PanelSecurityOff>("SecurityOffPanel", m_viewModel);
		}
		
		protected override void OnBack() { OnClose(); }
		
		
		private void OnClose()
		{
			Enter<OffState>();
		}
		
		private void OnInputPassword(object input)
		{
			m_password = (string)input;
		}
		
		private void OnSecurityOnOK()
		{
			// These are the same empty and minimum-length checks as when turning security on;
			// there is no confirmation field here.
			if(string.IsNullOrEmpty(m_password))
			{
				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_PASSWORD), () => {});
				return;
			}
			if(m_password.Length < 4)
			{
				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.OPTION_SAFETY_PASSWORD_INVALID), () => {});
				return;
			}
			
			manager.WithPanelLock( m_panel, manager.WithNetwork(new ResetParentalPassword(m_password).Request(HandleResetPasswordResponse)));
		}
		private void HandleResetPasswordResponse(Error error, SuccessModel success)
		{
			if(! error.hasError ){
				if ( success.success == true ) {
					gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.OPTION_SAFETY_DISABLED), () => { 
						// Security is turned off locally only after the server accepts the
						// password and the dialog is dismissed.
						manager.settings.enableSecurity = false; 
						manager.SetDirty();
						OnClose();
					});
				}
				else {
					// A password that does not match the stored one is reported with a localized
					// message; other reasons are shown as raw text.
					if ( success.reason == "ERR_PASSWORD_NOT_SAME" ) {
						gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID), () => { });
					}
					else {
						gameUI.ShowAlertDialog( success.reason, () => { });
					}
				}
			}
			else {
				gameUI.ShowAlertDialog( error.message, () => { });
			}
		}
		
		protected override void LeaveImpl()
		{
			panels.Hide (m_panel);				
		}
		
		SecurityViewModel m_viewModel;
		PanelSecurityOff m_panel;
		string m_password;
	}
}
