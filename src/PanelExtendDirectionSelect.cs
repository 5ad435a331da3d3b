using System;
using UnityEngine;
using President;
using President.Models;
using President.Views;

/// <summary>
/// 区画を拡げる方向 (左上・右上・左下・右下) を選ぶ画面。拡げられない方向のボタンは隠す
/// </summary>
[DontLockGridInput]
public class PanelExtendDirectionSelect : Panel
{
	[SerializeField] GameObject m_upperLeft;
	[SerializeField] GameObject m_upperRight;
	[SerializeField] GameObject m_bottomLeft;
	[SerializeField] GameObject m_bottomRight;
	/// <summary>
	/// The other buttons of the panel (cancel...), hidden while a confirmation is open.
	/// </summary>
	[SerializeField] GameObject m_menu;

	Action m_onUpperLeft;
	Action m_onUpperRight;
	Action m_onBottomLeft;
	Action m_onBottomRight;

	/// <summary>
	/// A null action marks a direction that cannot be extended. The arrows sit at fixed places in
	/// the prefab, so the range itself is not needed here.
	/// </summary>
	public void Setup(RectArea range, Action upperLeft, Action upperRight, Action bottomLeft, Action bottomRight)
	{
		m_onUpperLeft = upperLeft;
		m_onUpperRight = upperRight;
		m_onBottomLeft = bottomLeft;
		m_onBottomRight = bottomRight;

		SetButton(m_upperLeft, upperLeft);
		SetButton(m_upperRight, upperRight);
		SetButton(m_bottomLeft, bottomLeft);
		SetButton(m_bottomRight, bottomRight);
	}

	public void VisibleMenu()
	{
		if (m_menu != null) m_menu.SetActive(true);
	}

	public void InvisibleMenu()
	{
		if (m_menu != null) m_menu.SetActive(false);
	}

	/// <summary>
	/// The arrows shrink away once a direction is chosen.
	/// </summary>
	public void PlayHideArrow()
	{
		foreach (var arrow in new[] { m_upperLeft, m_upperRight, m_bottomLeft, m_bottomRight }) {
			if (arrow == null || !arrow.activeSelf) continue;
			iTween.ScaleTo(arrow, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		}
	}

	static void SetButton(GameObject button, Action action)
	{
		if (button != null) button.SetActive(action != null);
	}

	void OnUpperLeft() { m_onUpperLeft.SafeInvoke(); }
	void OnUpperRight() { m_onUpperRight.SafeInvoke(); }
	void OnBottomLeft() { m_onBottomLeft.SafeInvoke(); }
	void OnBottomRight() { m_onBottomRight.SafeInvoke(); }

	void OnClose()
	{
		Hide();
	}
}
