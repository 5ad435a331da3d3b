using UnityEngine;

/// <summary>
/// The HUD menu button: a click (or OnMenu) opens or closes its menu.
/// </summary>
public class MenuControl : Button
{
	[SerializeField]
	private GameObject m_menu;
	[SerializeField]
	private GameObject m_openedMark;

	private bool m_opened;

	public bool opened
	{
		get { return m_opened; }
		set
		{
			m_opened = value;
			Apply();
		}
	}

	public void OnMenu()
	{
		opened = !m_opened;
	}

	public override void OnClick(GameObject sender)
	{
		OnMenu();
		base.OnClick(sender);
	}

	private void Apply()
	{
		if (m_openedMark != null) m_openedMark.SetActiveWeak(m_opened);
		if (m_menu == null) return;

		var ui = m_menu.GetComponent<UIObject>();
		if (ui != null)
		{
			if (m_opened) ui.Open(false);
			else ui.Close(false);
		}
		else
		{
			m_menu.SetActiveWeak(m_opened);
		}
	}
}
