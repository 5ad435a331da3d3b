/*
 * Shows the forgot-password panel bound to a new ForgotAccountInfo. OK checks the info and then
 * opens a support mail through a mailto URL, filled with localized labels and the user's answers.
 * Close and back both return to AdvancedLoginSelectState.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;
using President.Networking;

namespace President.App.MainStates.TitleStates{
	public class ForgotPasswordState : Base 
	{
		ForgotAccountInfo m_registrationInfo;
		
		protected override void EnterImpl()
		{
			// A new info object on each entry drops whatever was typed on an earlier visit.
			m_registrationInfo = new ForgotAccountInfo();

			ForgotPasswordViewModel vm = new ForgotPasswordViewModel(m_registrationInfo);
			vm.OnRequestClose += () => Close();
			vm.OnRequestBack += () => Close();
			vm.OnOk += OnOk;
			
			PanelForgotPassword panel = panels.Show<PanelForgotPassword>("ForgotPasswordPanel", vm);
		}

		void OnOk()
		{
			// Invalid input only shows the error detail; the dialog's close action does nothing.
			if (m_registrationInfo.IsValid()) {
				LaunchMailer ();
			} else {
				gameUI.ShowAlertDialog (m_registrationInfo.GetErrorDetail (), () => {
				});
			}
		}

		/// <summary>
		/// メーラー起動
		/// </summary>
		void LaunchMailer() {
		
			// accountType 1 selects the email wording and adds the secret question and answer; any
			// other value uses the other type's wording.
			bool isEmail = m_registrationInfo.accountType == 1;

			var addr  = GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_ADDRESS);
			var subject = GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_SUBJECT);

			var body = GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_1) + "\n";

			if (isEmail) {
				body += GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_TYPE_EMAIL) + "\n\n";
			} else {
				body += GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_TYPE_GOOGLE) + "\n\n";
			}

			body += GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_2) + "\n";
			body += m_registrationInfo.userName + "\n\n";

			body += GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_3) + "\n";
			body += m_registrationInfo.rank + "\n\n";

			body += GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_4) + "\n";
			body += m_registrationInfo.mail + "\n\n";

			if (isEmail) {
				body += GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_5) + "\n";
				body += m_registrationInfo.secretQuestion + "\n\n";
				
				body += GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_6) + "\n";
				body += m_registrationInfo.secretAnswer + "\n\n";
			}
			
			// The footer string is formatted with the default user agent and the native version
			// name as its two arguments.
			body += "\n" + string.Format (
				GameString.GetString (Message.Common_msg.ACCOUNT_FORGOT_MAIL_FOOTER),
                Native.Instance.getDefaultUserAgent(), Native.Instance.getNativeVersionName()
			);

			// Subject and body are escaped with EscapeDataString so newlines and symbols survive
			// in the URL; the address is inserted as is.
			Application.OpenURL("mailto:" + addr + "?subject="+System.Uri.EscapeDataString(subject)+"&body="+System.Uri.EscapeDataString(body));
		}
		
		void Close()
		{
			Enter<AdvancedLoginSelectState>();
		}
	}
}
