/*
 * Scales the button down to m_pressedScale of its size while it is pressed and returns it to the
 * saved scale on release or reset; it also reads and sets the colour of its child sprites.
 */
using UnityEngine;

/// <summary>
/// A ButtonBase that shrinks a little while it is held.
/// </summary>
public class Button : ButtonBase
{
	[SerializeField]
	private float m_pressedScale = 0.9f;

	private Vector3 m_defaultScale = Vector3.one;
	private bool m_scaled;

	/// <summary>
	/// The colour of the button's sprite.
	/// </summary>
	public Color GetColor()
	{
		var sprite = GetComponentInChildren<tk2dBaseSprite>();
		// Takes the first active child sprite, or white when there is none.
		return sprite != null ? sprite.color : Color.white;
	}

	public void SetColor(Color color)
	{
		// Passing true includes inactive children, so hidden sprites get the colour too.
		foreach (var sprite in GetComponentsInChildren<tk2dBaseSprite>(true))
		{
			sprite.color = color;
		}
	}

	public override void OnPressed(Vector2 pos)
	{
		base.OnPressed(pos);

		// The scale is saved only on the first press, so a second press before release still gives
		// 0.9 of the original rather than 0.81.
		if (!m_scaled)
		{
			m_defaultScale = transform.localScale;
			m_scaled = true;
		}
		transform.localScale = m_defaultScale * m_pressedScale;
	}

	public override void OnRelease(Vector2 pos)
	{
		// The scale is restored before the base handling runs, so anything that handling triggers
		// sees the normal scale.
		RestoreScale();
		base.OnRelease(pos);
	}

	public override void ResetPress()
	{
		RestoreScale();
		base.ResetPress();
	}

	private void RestoreScale()
	{
		// When the button is not pressed there is nothing to restore, and a scale set elsewhere is
		// left as it is.
		if (!m_scaled) return;
		transform.localScale = m_defaultScale;
		m_scaled = false;
	}
}
