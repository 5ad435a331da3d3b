using System;
using President.Models.WebPage;
using President.Networking;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	/// <summary>
	/// Shows a web page (news, help, mail, terms...) in its panel. Closing runs the action given
	/// to Initialize, which decides where the game goes next.
	/// </summary>
	public class WebViewState : Base
	{
		IWebPage m_page;
		Action m_onClose;
		PanelWebView m_panel;

		/// <summary>
		/// Call before entering.
		/// </summary>
		public void Initialize(IWebPage page, Action onClose)
		{
			m_page = page;
			m_onClose = onClose;
		}

		protected override void EnterImpl()
		{
			var vm = new WebViewViewModel(m_page.title);
			vm.OnRequestClose += Close;
			vm.OnRequestBack += Close;

			var panel = m_panel = panels.Show<PanelWebView>(m_page.panelPrefab, vm);
			var page = m_page;
			// The page is opened once the panel is in place, so the view can take its frame.
			panel.PanelShowed += () => WebViewSetUp(panel, page, OnError);
		}

		protected override void LeaveImpl()
		{
			if (m_panel != null) {
				m_panel.DestroyWebView();
				m_panel = null;
			}
		}

		public override void OnBack()
		{
			Close();
		}

		void Close()
		{
			m_onClose.SafeInvoke();
		}

		void OnError(string message)
		{
			gameUI.ShowAlertDialog(message, Close);
		}

		/// <summary>
		/// Opens the page in the panel. A page path is served by the API host of the player's
		/// region; a full URL is opened as it is.
		/// </summary>
		public static void WebViewSetUp(PanelWebView panel, IWebPage page, Action<string> onError)
		{
			panel.LoadURL(GetURL(page.path), onError);
		}

		static string GetURL(string path)
		{
			if (path.StartsWith("http://") || path.StartsWith("https://")) {
				return path;
			}
			var region = SingletonBehaviour<Main>.Instance.playerPrefsModel.region;
			return "https://" + region + "." + SingletonBehaviour<Credentials>.Instance.apiHost + path;
		}
	}
}
