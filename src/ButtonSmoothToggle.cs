/*
 * Slides the toggle's knob to its on or off position each time the base class applies the state,
 * tweening in local space while the object is active and placing it directly otherwise.
 */
using UnityEngine;

/// <summary>
/// A toggle whose knob slides between its off and on positions.
/// </summary>
public class ButtonSmoothToggle : ButtonToggle
{
	[SerializeField]
	private Transform m_knob;
	[SerializeField]
	private Vector3 m_offPosition;
	[SerializeField]
	private Vector3 m_onPosition;
	[SerializeField]
	private float m_time = 0.2f;

	protected override void Apply()
	{
		base.Apply();
		if (m_knob == null) return;

		var to = Toggle ? m_onPosition : m_offPosition;
		// An inactive object or a zero or negative m_time puts the knob in place at once instead
		// of tweening.
		if (gameObject.activeInHierarchy && m_time > 0)
		{
			iTween.MoveTo(m_knob.gameObject, iTween.Hash("position", to, "time", m_time, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		}
		else
		{
			m_knob.localPosition = to;
		}
	}
}
