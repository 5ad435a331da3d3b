/*
 * Makes room for the ad banner by moving the log scroll area down and making it shorter whenever
 * the banner's height changes.
 */
using System;
using UnityEngine;
using President.Tweening;

public class CityLogListAdjuster : MonoBehaviour
{
	[SerializeField]
	private Scroller m_scroll;

	[SerializeField]
	private CityLogAdBanner m_banner;

	/// <summary>
	/// Saved once in Awake, so every banner update is figured from the first layout and changes do
	/// not add up.
	/// </summary>
	private Vector3 m_defaultPosition;

	private Vector3 m_defaultSize;

	private void Awake()
	{
		m_banner.OnUpdateBanner += new Action(OnUpdateBanner);
		m_defaultPosition = m_scroll.transform.localPosition;
		m_defaultSize = m_scroll.GetComponent<BoxCollider>().size;
	}

	private void OnUpdateBanner()
	{
		Vector3 pos = m_scroll.ScrollPosition;
		m_scroll.StopScroll();
		float height = m_banner.GetHeight();
		// A 200 high banner moves the area down by 100 and makes the collider 200 shorter. The
		// content then eases over 0.3 s from 100 above its old position to a clamped 100 below it.
		m_scroll.transform.localPosition = m_defaultPosition + new Vector3(0f, (0f - height) * 0.5f, 0f);
		m_scroll.GetComponent<BoxCollider>().size = m_defaultSize + new Vector3(0f, 0f - height, 0f);
		m_scroll.ResetSize();
		float from = pos.y + height * 0.5f;
		float to = m_scroll.ScrollPositionClamp(pos.y - height * 0.5f, 0f);
		this.Tween(from, to, 0.3f, delegate(float x)
		{
			pos.y = x;
			m_scroll.ScrollPosition = pos;
		}, Methods.easeOutQuad);
	}
}
