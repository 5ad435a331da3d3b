/*
 * Raises one event per language button plus close, and reports the current language by reading
 * GameUI.languageID on each access.
 */
namespace President.ViewModels
{
	/// <summary>
	/// 言語設定 ViewModel
	/// </summary>
	public class LanguageSettingsViewModel : ViewModel
	{
		public event Command OnClose = () => { };

		public event Command OnEnglish = () => { };

		public event Command OnFrench = () => { };

		public event Command OnItalian = () => { };

		public event Command OnGerman = () => { };

		public event Command OnSpanish = () => { };

		/// <summary>
		/// 現在の言語 ("en", "fr", ...)
		/// </summary>
		public string language
		{
			get { return GameUI.languageID; }
		}
	}
}
