/*
 * Shows the account login form and sends it to the server. EnterImpl creates registration info
 * through the virtual CreateRegistrationInfo and passes it, along with isGoogleAccount, to the
 * view model; subclasses override both. OnOk validates the input: invalid input shows the error
 * detail, while valid input sends a request with the device id, with the panel locked and the call
 * wrapped for the network. HandleLoginResponse is shared with the Google subclass.
 */
using UnityEngine;
using President.Models;
using President.Views;
using President.ViewModels;
using President.Networking;
using PlayerPrefs = President.PlayerPrefs;

namespace President.App.MainStates.TitleStates
{
	public class AdvancedLoginState : Base
	{
		protected RegistrationInfo m_registrationInfo;
		protected PanelBase m_panel;

		/// <summary>
		/// Returns null if a subclass supplies another registration type; the Google subclass
		/// defines its own property for that case.
		/// </summary>
		LoginAccountInfo registrationInfo
		{
			get
			{
				return m_registrationInfo as LoginAccountInfo;
			}
		}

		public virtual bool isGoogleAccount
		{
			get
			{
				return false;
			}
		}

		protected override void EnterImpl()
		{
			m_registrationInfo = CreateRegistrationInfo();
			var viewModel = new AdvancedLoginViewModel(m_registrationInfo, isGoogleAccount);
			viewModel.OnRequestBack += Close;
			viewModel.OnRequestClose += Close;
			viewModel.OnOk += OnOk;
			viewModel.OnForgotPassword += OnForgotPassword;

			m_panel = panels.Show<PanelAdvancedLogin>("AdvancedLoginPanel", viewModel);
		}

		protected virtual RegistrationInfo CreateRegistrationInfo()
		{
			return new LoginAccountInfo();
		}

		void OnForgotPassword()
		{
			this.Enter<ForgotPasswordState>();
		}

		virtual protected void OnOk()
		{
			if (m_registrationInfo.IsValid())
			{
					WithPanelLock(
						m_panel,
						WithNetwork(
							registrationInfo.CreateRequest(NetworkNative.getUniqueDeviceId())
								.Request(HandleLoginResponse),
							null
						),
						null
					);
			}
			else
			{
				gameUI.ShowAlertDialog(m_registrationInfo.GetErrorDetail(), () => { });
			}
		}

		/// <summary>
		/// On success, the token and key are stored and the city region is set. Dismissing the
		/// success alert then hides panels, saves the agreement and preload flags, fades out and
		/// enters PseudoOpeningState on Main. On failure, only the error message is shown.
		/// </summary>
		protected void HandleLoginResponse(Error error, AdvancedLoginResponse response, WWW www)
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
				gameUI.ShowAlertDialog(error.message, () => { });
			}
		}

		/**
		 * 閉じる
		 */
		void Close()
		{
			this.Enter<AdvancedLoginSelectState>();
		}
	}
}
