using UnityEngine;

/// <summary>
/// A button that flips between on and off each click (before its Method is sent), showing the
/// object of its state.
/// </summary>
public class ButtonToggle : Button
{
	[SerializeField]
	private bool m_toggle;
	[SerializeField]
	private GameObject m_onObject;
	[SerializeField]
	private GameObject m_offObject;

	public bool Toggle
	{
		get { return m_toggle; }
		set
		{
			m_toggle = value;
			Apply();
		}
	}

	protected virtual void Start()
	{
		Apply();
	}

	public override void OnClick(GameObject sender)
	{
		Toggle = !m_toggle;
		base.OnClick(sender);
	}

	protected virtual void Apply()
	{
		if (m_onObject != null) m_onObject.SetActiveWeak(m_toggle);
		if (m_offObject != null) m_offObject.SetActiveWeak(!m_toggle);
	}
}
