/*
 * Lays out one city log row from its measured text height and reports the row's size to the
 * scroller.
 */
using UnityEngine;
using President.UI;

public class CityLogItem : Scroller.ScrollObject
{
	[SerializeField]
	private float m_padding;

	[SerializeField]
	private Transform m_root;

	[SerializeField]
	private LineBreak m_lineBreak;

	[SerializeField]
	private Transform m_time;

	public override void ScrollStart()
	{
	}

	public override void ScrollFinish()
	{
	}

	public override void Scrolling()
	{
	}

	/// <summary>
	/// Also moves the layout: the root is raised by half the text height and the time label placed
	/// 16 below the text. Size is text height plus padding; for example, 40 and 10 give 50.
	/// </summary>
	public override float GetSize()
	{
		Vector3 localPosition = m_root.localPosition;
		localPosition.y = m_lineBreak.textHeight * 0.5f;
		m_root.localPosition = localPosition;
		if (m_time != null)
		{
			m_time.localPosition = new Vector3(308f, 0f - m_lineBreak.textHeight - 16f, 0f);
		}
		return m_lineBreak.textHeight + m_padding;
	}
}
