/*
 * Shows either the success view or the failure view of a buyout, as chosen through the isBuyout
 * setter, and hides the panel on close.
 */
using UnityEngine;
using President.Views;

/// <summary>
/// 買収の結果画面。isBuyout で成功と失敗の表示を切り替える
/// </summary>
[UnselectGrid]
public class PanelBuyoutResult : BasicPanel
{
	[SerializeField] GameObject m_successRoot;
	[SerializeField] GameObject m_failureRoot;

	bool m_isBuyout;

	public bool isBuyout
	{
		get { return m_isBuyout; }
		set
		{
			m_isBuyout = value;
			// Both roots are optional; a missing one is skipped and the other is still switched.
			if (m_successRoot != null) m_successRoot.SetActive(value);
			if (m_failureRoot != null) m_failureRoot.SetActive(!value);
		}
	}

	void OnClose()
	{
		Hide();
	}
}
