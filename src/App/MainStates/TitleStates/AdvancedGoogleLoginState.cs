/*
 * Adapts the account login to Google: isGoogleAccount returns true and CreateRegistrationInfo
 * supplies GoogleLoginAccountInfo, so the inherited EnterImpl builds the view model with Google
 * registration data. OnOk repeats the base flow but builds its request from the Google info, and
 * the inherited HandleLoginResponse handles the reply.
 */
using UnityEngine;
using President.Models;
using President.Views;
using President.ViewModels;
using President.Networking;
using PlayerPrefs = President.PlayerPrefs;

namespace President.App.MainStates.TitleStates
{
	public class AdvancedGoogleLoginState : AdvancedLoginState
	{
		/// <summary>
		/// The cast returns null if the stored info is another type; the CreateRegistrationInfo
		/// override makes it this type.
		/// </summary>
		GoogleLoginAccountInfo registrationInfo
		{
			get
			{
				return m_registrationInfo as GoogleLoginAccountInfo;
			}
		}

		public override bool isGoogleAccount
		{
			get
			{
				return true;
			}
		}

		protected override RegistrationInfo CreateRegistrationInfo()
		{
			return new GoogleLoginAccountInfo();
		}

		protected override void OnOk()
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
	}
}
