using System;
using UnityEngine;
using President;
using President.Views;

/// <summary>
/// Web ページの画面 (お知らせ、ヘルプ、規約など)。タイトルは WebViewViewModel に結ばれる。
/// This client has no embedded web view, so the page is handed to the device's browser.
/// </summary>
[UnselectGrid]
public class PanelWebView : BasicPanel
{
	string m_url;

	public void LoadURL(string url, Action<string> onError)
	{
		if (string.IsNullOrEmpty(url)) {
			onError.SafeInvoke(GameString.GetString(Message.Common_msg.NETWORK_ERROR_CONNECTION));
			return;
		}
		m_url = url;
		Application.OpenURL(m_url);
	}

	public void DestroyWebView()
	{
		m_url = null;
	}
}
