/*
 * Lights as many star slots as the attack earned, and each lit star pops in 0.3 seconds after the
 * one before it.
 */
using UnityEngine;
using President.Views;

/// <summary>
/// ライバル都市への攻撃の結果画面。得た星の数だけ星を灯す
/// </summary>
[UnselectGrid]
public class PanelAttackResult : BasicPanel
{
	[SerializeField] GameObject[] m_stars = new GameObject[0];

	public void SetStars(int stars)
	{
		for (int i = 0; i < m_stars.Length; i++) {
			// With 2 stars and 3 slots, slots 0 and 1 grow from zero at 0 s and 0.3 s, and slot 2
			// stays hidden.
			m_stars[i].SetActive(i < stars);
			if (i < stars) {
				m_stars[i].transform.localScale = Vector3.zero;
				iTween.ScaleTo(m_stars[i], iTween.Hash("scale", Vector3.one, "time", 0.4f, "delay", 0.3f * i, "easetype", iTween.EaseType.easeOutBack));
			}
		}
	}
}
