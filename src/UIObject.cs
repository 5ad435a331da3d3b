/*
 * Slides a HUD element between the local position it has at its first Open or Close and that
 * position plus a close offset, tweening with iTween and deactivating the object once it is
 * closed.
 */
using UnityEngine;

/// <summary>
/// A part of the HUD that slides in when opened and out when closed, by its offset from where it
/// was placed.
/// </summary>
public class UIObject : MonoBehaviour
{
	[SerializeField]
	private Vector3 m_closeOffset;
	[SerializeField]
	private float m_time = 0.3f;

	private Vector3 m_openPosition;
	private bool m_initialized;

	public bool isOpened { get; private set; }

	private void Initialize()
	{
		if (m_initialized) return;
		m_initialized = true;
		// Taken lazily, so the object must sit at its open spot before its first Open or Close.
		m_openPosition = transform.localPosition;
		isOpened = gameObject.activeSelf;
	}

	public void Open(bool immediate)
	{
		Initialize();
		isOpened = true;
		gameObject.SetActive(true);
		Move(m_openPosition, immediate, false);
	}

	public void Close(bool immediate)
	{
		Initialize();
		isOpened = false;
		// An object inactive in the hierarchy gets no tween: it is placed at the closed spot and
		// stays inactive.
		if (!gameObject.activeInHierarchy)
		{
			transform.localPosition = m_openPosition + m_closeOffset;
			gameObject.SetActive(false);
			return;
		}
		Move(m_openPosition + m_closeOffset, immediate, true);
	}

	private void Move(Vector3 to, bool immediate, bool deactivate)
	{
		// Stops a running move so an open and a close never tween at once.
		iTween.Stop(gameObject, "move");
		if (immediate || m_time <= 0)
		{
			transform.localPosition = to;
			if (deactivate) gameObject.SetActive(false);
			return;
		}

		iTween.MoveTo(gameObject, iTween.Hash("position", to, "time", m_time, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		if (deactivate)
		{
			this.InvokeAfterSeconds(m_time, () =>
			{
				// Skipped if Open ran during the slide, so a reopened element is not hidden.
				if (!isOpened) gameObject.SetActive(false);
			});
		}
	}
}
