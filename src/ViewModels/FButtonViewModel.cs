/*
 * Drives a Facebook connect toggle. A press logs out when connected, and otherwise locks the
 * parent panel and starts a login. The login handler unlocks the panel and refreshes, and the
 * subscription is removed only in Dispose.
 */
using Message;
using President.Models;
using UnityEngine;

namespace President.ViewModels
{
	public class FButtonViewModel : ViewModel
	{
		Panel m_parentPanel;

		public FButtonViewModel (Panel parentPanel)
		{
			m_parentPanel = parentPanel;

			FacebookController.Instance.OnFacebookLogin += OnFBLogin;
		}

		public bool isConnected
		{
			get { return FacebookController.Instance.isLoggedIn; }
		}

		//FBがdisableかどうかを判定する.
		public bool FBEnabled
		{
			get { return !Session.current.disableFb.login; }
		}

		public string fbConnectText
		{
			get { return isConnected ? GameString.GetString(Common_msg.FACEBOOK_ENABLED) : GameString.GetString(Common_msg.FACEBOOK_DISABLED); }
		}

		public override void Dispose ()
		{
			FacebookController.Instance.OnFacebookLogin -= OnFBLogin;
		}

		public void OnPressFb ()
		{
			if (isConnected) {
				// There is no lock here, because the panel is unlocked only in the login handler.
				FacebookController.Instance.Logout ();
			} else {
				m_parentPanel.Lock ();
				FacebookController.Instance.Login ();
			}
		}

		protected void OnFBLogin (string result)
		{
			m_parentPanel.Unlock ();
			SetDirty ();
		}
	}
}
