/*
 * Drives a Facebook button that connects when logged out and sends an invite request when logged
 * in. The constructor subscribes to the controller singleton's request and login events, and only
 * Dispose removes those handlers. The parent panel is locked while a request is sent and is
 * unlocked when the request callback arrives.
 */
using Message;
using President.Models;
using System;
using UnityEngine;

namespace President.ViewModels
{
	public class FBIconViewModel : ViewModel
	{
		private Panel m_parentPanel;

		public FBIconViewModel (Panel parentPanel)
		{
			m_parentPanel = parentPanel;
			
			FacebookController.Instance.OnFacebookAppRequest += AppRequestCallback;
			FacebookController.Instance.OnFacebookLogin += OnFBLogin;
		}

		public bool isConnected
		{
			get { return FacebookController.Instance.isLoggedIn; }
		}

		//FBがdisableかどうかを判定する.
		public bool FBEnabled
		{
			// Uses the invite switch when connected and the login switch otherwise.
			get { return isConnected ? !Session.current.disableFb.invite : !Session.current.disableFb.login; }
		}

		public string fbText
		{
			get { return isConnected ? GameString.GetString(Common_msg.FACEBOOK_INVITE) : GameString.GetString(Common_msg.FACEBOOK_CONNECT); }
		}

		public override void Dispose ()
		{
			FacebookController.Instance.OnFacebookAppRequest -= AppRequestCallback;
			FacebookController.Instance.OnFacebookLogin -= OnFBLogin;
		}

		protected void OnPressFb ()
		{
			if (isConnected) {
				//送信中待ち
				m_parentPanel.Lock ();
				Common_msg rnd;
				// Range with int bounds excludes the upper one, so each of the two invitation
				// texts has an equal chance.
				if (UnityEngine.Random.Range (0, 2) == 0) {
					rnd = Common_msg.FACEBOOK_INVITATION_CONTEXT_1;
				} else {
					rnd = Common_msg.FACEBOOK_INVITATION_CONTEXT_2;
				}
				FacebookController.Instance.SendAppRequest (GameString.GetString (Common_msg.FACEBOOK_INVITATION_TITLE), GameString.GetString (rnd));
			} else {
				FacebookController.Instance.Login ();
			}
		}

		protected void AppRequestCallback (FBResult result)
		{
			m_parentPanel.Unlock ();
			SetDirty ();
		}

		protected void OnFBLogin (string result)
		{
			SetDirty ();
		}
	}
}
