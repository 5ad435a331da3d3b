/*
 * Queues notifications and shows them in turn in one banner, for m_showTime seconds each. Notify
 * only adds to the queue, and Update does the showing and hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using President;

/// <summary>
/// Shows the in-app notifications one after the other, each in the banner for a few seconds.
/// </summary>
public class InAppNotificationController : SingletonBehaviour<InAppNotificationController>
{
	[SerializeField]
	private GameObject m_banner;
	[SerializeField]
	private tk2dTextMesh m_message;
	[SerializeField]
	private float m_showTime = 3f;

	private readonly Queue<IInAppNotification> m_queue = new Queue<IInAppNotification>();
	private IInAppNotification m_showing;
	private float m_hideAt;

	public IInAppNotification showing
	{
		// Null while nothing is shown.
		get { return m_showing; }
	}

	public void Notify(IInAppNotification notification)
	{
		m_queue.Enqueue(notification);
	}

	private void Update()
	{
		// Keeps the current notification until its time is up.
		if (m_showing != null && Time.time < m_hideAt) return;

		if (m_queue.Count == 0)
		{
			// The banner hides only when the queue is empty, so back-to-back notifications swap
			// text without hiding. Two notifications queued at 10 s show at 10 s and 13 s, and the
			// banner hides at 16 s.
			if (m_showing != null)
			{
				m_showing = null;
				if (m_banner != null) m_banner.SetActive(false);
			}
			return;
		}

		m_showing = m_queue.Dequeue();
		m_hideAt = Time.time + m_showTime;
		if (m_message != null) m_message.SetText(m_showing.GetMessage(), string.Empty);
		if (m_banner != null) m_banner.SetActive(true);
	}
}
