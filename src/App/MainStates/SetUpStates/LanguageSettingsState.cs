/*
 * Lets the player pick one of five languages. Picking the language already in use just closes. Any
 * other pick is sent to the server, and on success it is stored locally, cached language data is
 * cleared, and the app reboots after a confirmation alert.
 */
using UnityEngine;

using President.Models;
using President.Models.Apis;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	public class LanguageSettingsState : Base
	{
		BasicPanel m_panel;
		
		protected override void EnterImpl()
		{
			var viewModel = new LanguageSettingsViewModel();
			viewModel.OnClose += OnClose;
			viewModel.OnEnglish += OnEnglish;
			viewModel.OnFrench += OnFrench;
			viewModel.OnItalian += OnItalian;
			viewModel.OnGerman += OnGerman;
			viewModel.OnSpanish += OnSpanish;
			
			m_panel = panels.Show<BasicPanel>("LanguageSettingPanel", viewModel);
		}
		
		private void OnEnglish()
		{
			SetLanguage("en");
		}
		
		private void OnFrench()
		{
			SetLanguage("fr");
		}

		private void OnItalian()
		{
			SetLanguage("it");
		}
		
		private void OnGerman()
		{
			SetLanguage("de");
		}
		
		private void OnSpanish()
		{
			SetLanguage("es");
		}
		
		private void OnClose()
		{
			Enter<SetUpState>();
		}
		
		private void SetLanguage(string language)
		{
			// The current language is compared first, so choosing it again sends no request.
			if (GameUI.languageID == language) {
				OnClose( );
			}
			else {
				this.WithNetwork(new SetLanguage(language).Request(
					(Error e1, None obj1) => {
						if ( e1.hasError == true ) {
							// If the request fails, the language is left unchanged and the state
							// closes once the alert is dismissed.
							GameUI.Instance.ShowAlertDialog(e1.message, () => {
								OnClose( );
							});
						}
						else {
							ApplyLanguage( language );
						}
					}));
			}
		}
		
		private void ApplyLanguage( string language )
		{
			GameUI.languageID = language;
			// Clears the cached text atlas tied to the previous language.
			if ( GameUI.textAtlas != null ) {
				GameUI.textAtlas = null;
			}
			
			// The choice is saved to PlayerPrefs under "language-id" before the reboot so that it
			// survives the reboot.
			PlayerPrefs.SetString("language-id", language);
			PlayerPrefs.Save( );
			
			DefTypes.ClearRemoteCache( );
			GameUI.Instance.ShowAlertDialog( GameString.GetString( Message.Common_msg.LANGUAGE_SET ), () => {
				// The reboot runs only after the user dismisses the alert.
				SingletonBehaviour<Main>.Instance.Reboot( );
			});
		}
	}
}
