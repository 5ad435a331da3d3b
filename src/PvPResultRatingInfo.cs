/*
 * Shows the rating from before the battle. On Play, it swaps in the after icon with a punch,
 * switches the point text to the after value, and calls back after m_duration seconds. Setup must
 * run first, since that is where the after icon is hidden and the before point is written.
 */
using System;
using UnityEngine;
using President;
using President.Models;

/// <summary>
/// 対戦結果の称号 (レーティング) の変化の表示。前の称号から後の称号へ切り替えて見せる
/// </summary>
public class PvPResultRatingInfo : MonoBehaviour
{
	[SerializeField] tk2dSprite m_beforeIcon;
	[SerializeField] tk2dSprite m_afterIcon;
	[SerializeField] tk2dTextMesh m_pointText;
	[SerializeField] float m_duration = 1.5f;

	RatingModel m_before;
	RatingModel m_after;

	public void Setup(RatingModel before, RatingModel after)
	{
		m_before = before;
		m_after = after;
		// Either rating may be null; the icon and point text for a null rating are left as they
		// were.
		if (m_before != null && m_beforeIcon != null) m_beforeIcon.SetSprite(m_before.GetIconBig());
		if (m_after != null && m_afterIcon != null) {
			m_afterIcon.SetSprite(m_after.GetIconBig());
			m_afterIcon.gameObject.SetActive(false);
		}
		if (m_before != null && m_pointText != null) m_pointText.SetText(m_before.point.ToString());
	}

	/// <summary>
	/// Shows the new rating, then calls back once the change has been on screen for a while.
	/// </summary>
	public void Play(Action onComplete)
	{
		// With no after rating nothing changes on screen, but the callback still fires after the
		// wait.
		if (m_after != null) {
			if (m_afterIcon != null) {
				m_afterIcon.gameObject.SetActive(true);
				iTween.PunchScale(m_afterIcon.gameObject, new Vector3(0.4f, 0.4f, 1f), 0.5f);
			}
			if (m_beforeIcon != null) m_beforeIcon.gameObject.SetActive(false);
			if (m_pointText != null) m_pointText.SetText(m_after.point.ToString());
		}
		// The wait starts together with the punch, so with 1.5 s the callback fires 1 s after the
		// 0.5 s punch has ended.
		StartCoroutine(CallAfter(m_duration, onComplete));
	}

	System.Collections.IEnumerator CallAfter(float seconds, Action onComplete)
	{
		yield return new WaitForSeconds(seconds);
		if (onComplete != null) onComplete();
	}
}
