/*
 * Shows the login-method choice panel and sends the president and Google options to their own
 * states. Facebook login happens here: the completion handler is subscribed on enter and removed
 * on leave. m_requestingFbLogin makes sure only a login that the user confirmed on this panel gets
 * handled. A successful server login stores the token, sets the prefs flags and fades out to
 * PseudoOpeningState.
 */
using UnityEngine;
using President.Views;
using President.Models;
using President.Models.Apis;
using President.Networking;
using President.ViewModels;
using PlayerPrefs = President.PlayerPrefs;
using SetUp = President.Models.Apis.SetUp;

namespace President.App.MainStates.TitleStates
{
	public class AdvancedLoginSelectState : Base
	{
		private PanelBase m_panel;
		/// <summary>
		/// Set when the user confirms and cleared on the first completion, so later or unrelated
		/// notifications are ignored.
		/// </summary>
		private bool m_requestingFbLogin;

		protected override void EnterImpl()
		{
			FacebookController.Instance.OnFacebookLogin += OnFacebookComplete;
			
			var viewModel = new AdvancedLoginSelectViewModel();
			viewModel.OnRequestBack += Close;
			viewModel.OnRequestClose += Close;
			viewModel.OnPresident += OnPresident;
			viewModel.OnGoogle += OnGoogle;
			viewModel.OnFacebook += OnFacebook;
			viewModel.OnForgotPassword += OnForgotPassword;
			
			m_panel = panels.Show<PanelAdvancedLogin>("AdvancedLoginSelectPanel", viewModel);
		}

		protected override void LeaveImpl()
		{
			FacebookController.Instance.OnFacebookLogin -= OnFacebookComplete;
			base.LeaveImpl();
		}

		void OnPresident()
		{
			this.Enter<AdvancedLoginState>();
		}

		void OnGoogle()
		{
			this.Enter<AdvancedGoogleLoginState>();
		}

		void OnFacebook()
		{
			// The panel stays locked while the confirm is shown; the cancel path and each failure
			// path unlock it.
			m_panel.Lock();

			gameUI.ShowConfirmPanel(GameString.GetString(Message.Common_msg.ACCOUNT_LOGIN_TYPE_FACEBOOK_QUESTION), () => {
				m_requestingFbLogin = true;
				if (FacebookController.Instance.isLoggedIn)
				{
					// if fb is already logged in and the app is resuming,
					// the fb login complete won't be notified so do it manually
					OnFacebookComplete(null);
				}
				else
				{
					FacebookController.Instance.Login();
				}
			},
			() => {
				m_panel.Unlock();
			});
		}

		void OnFacebookComplete(string error)
		{
			if (!m_requestingFbLogin) return;
			m_requestingFbLogin = false;

			if (FacebookController.Instance.isLoggedIn)
			{
				// When logged in to Facebook, sends the Facebook user id and the device id to the
				// server.
				WithNetwork(
					new SetUp.AdvancedLoginFacebook(
						FacebookController.Instance.userId,
						NetworkNative.getUniqueDeviceId()
					).Request(HandleFBLoginResponse),
					null
				);
			}
			else if (!string.IsNullOrEmpty(error))
			{
				gameUI.ShowAlertDialog(error, () => { m_panel.Unlock(); });
			}
			else
			{
				m_panel.Unlock();
			}
		}

		/// <summary>
		/// On success, the token and key are stored, the city region is set, and dismissing the
		/// success alert hides panels, saves the agreement and preload flags, fades out and enters
		/// PseudoOpeningState. On failure, it logs out of Facebook if logged in, then shows the
		/// error and unlocks the panel.
		/// </summary>
		void HandleFBLoginResponse(Error error, AdvancedLoginResponse response, WWW www)
		{
			if (!error.hasError)
			{
				Singleton<HttpManager>.Instance.StoreAuthInfo(
					www.responseHeaders["X-BRAROVIK-BCITY-TOKEN"],
					response.key
				);
                var playerPrefs = manager.manager.playerPrefsModel;
				SingletonBehaviour<ApiRequester>.Instance.cityRegion = playerPrefs.region;

				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.ACCOUNT_LOGIN_SUCCEEDED), () => {
					panels.Hide();
					playerPrefs.agreement = true;
					playerPrefs.preloadCityBundles = true;
					playerPrefs.Save();
					UnityUtils.InvokeAfterCoroutine(this, SingletonBehaviour<Fade>.Instance.Out(), () => {
						manager.manager.State<Main>().Enter<PseudoOpeningState>();
					});
				});
			}
			else
			{
				if (FacebookController.Instance.isLoggedIn)
				{
					FacebookController.Instance.Logout();
				}
				gameUI.ShowAlertDialog(error.message, () => { m_panel.Unlock(); });
			}
		}


		void OnForgotPassword()
		{
			this.Enter<ForgotPasswordState>();
		}

		/**
		 * 閉じる
		 */
		void Close()
		{
			this.Enter<TitleMainState>();
		}
	}
}
