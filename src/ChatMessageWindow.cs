/*
 * Sizes a chat bubble to fit its text and name, places its time label beside the bubble, and asks
 * the parent scroller to lay out again when the size changes. While enabled, a coroutine marks the
 * bound view model dirty every 10 seconds, so the bound texts are read again.
 */
using President.Binders;
using UnityEngine;

public class ChatMessageWindow : MonoBehaviour
{
	[SerializeField]
	private TextMesh m_nameTextMesh;

	[SerializeField]
	private tk2dSlicedSprite m_window;

	[SerializeField]
	private TextMesh m_textMesh;

	[SerializeField]
	private float m_minWindowWidth;

	[SerializeField]
	private float m_minWindowHeight;

	[SerializeField]
	private float m_windowWidthMargin;

	[SerializeField]
	private float m_windowHeightMargin;

	[SerializeField]
	private GameObject m_timeText;

	[SerializeField]
	private Vector2 m_timeTextOffset;

	[SerializeField]
	private bool m_rightTimeText;

	[SerializeField]
	private float m_centerOffset;

	[SerializeField]
	private BindingContext m_binder;

	/// <summary>
	/// These start at -1 so the first measured size always counts as a change.
	/// </summary>
	private float beforeWidth = -1f;

	private float beforeHeight = -1f;

	private void OnEnable()
	{
		StartCoroutine(_UpdateTimeText());
	}

	private System.Collections.IEnumerator _UpdateTimeText()
	{
		while (true)
		{
			if (m_binder.viewModel != null)
			{
				m_binder.viewModel.SetDirty();
			}
			yield return new WaitForSeconds(10f);
		}
	}

	private void Update()
	{
		// Layout work runs only on frames where the measured text size has changed.
		if (_UpdateWindowSize())
		{
			_UpdateTimeTextPosition();
			Scroller componentInParent = GetComponentInParent<Scroller>();
			if (componentInParent != null)
			{
				componentInParent.Reposition();
			}
		}
	}

	/// <summary>
	/// Width is the wider of the message text and the name, then raised to the minimum and the
	/// margin added. For example, text 100, minimum 120 and margin 20 give 140. The bubble's y is
	/// set to half its height plus m_centerOffset.
	/// </summary>
	private bool _UpdateWindowSize()
	{
		Bounds bounds = m_textMesh.renderer.bounds;
		Vector3 size = bounds.size;
		float a = Mathf.Max(size.x, m_nameTextMesh != null ? m_nameTextMesh.renderer.bounds.size.x : 0f);
		float b = size.y;
		if (beforeWidth == a && beforeHeight == b)
		{
			return false;
		}
		beforeWidth = a;
		beforeHeight = b;
		a = Mathf.Max(a, m_minWindowWidth) + m_windowWidthMargin;
		b = Mathf.Max(b, m_minWindowHeight) + m_windowHeightMargin;
		m_window.dimensions = new Vector2(a, b);
		transform.SetLocalY(b * 0.5f + m_centerOffset);
		return true;
	}

	/// <summary>
	/// The time label sits one bubble width plus offset to the right, or mirrored to the left. It
	/// sits one height plus offset below, measured from the bubble's own position.
	/// </summary>
	private void _UpdateTimeTextPosition()
	{
		if (!m_timeText)
		{
			return;
		}
		float x;
		if (m_rightTimeText)
		{
			x = m_window.dimensions.x + m_timeTextOffset.x;
		}
		else
		{
			x = 0f - m_window.dimensions.x - m_timeTextOffset.x;
		}
		float y = m_window.dimensions.y + m_timeTextOffset.y;
		m_timeText.transform.localPosition = new Vector3(x, 0f - y, 0f) + m_window.transform.localPosition;
	}
}
