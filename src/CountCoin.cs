using System.Collections;
using UnityEngine;
using President.Models;

namespace President
{
	/// <summary>
	/// Counts up, at a building, the coins that flew out of it during a staff skill, then removes
	/// itself. Everyone waits until no CountCoin is left before the total is shown.
	/// </summary>
	public class CountCoin : TaskEffect
	{
		[SerializeField] tk2dTextMesh m_countText;
		[SerializeField] float m_countTime = 0.8f;

		/// <summary>
		/// coin is the setting of the building's first coin; first plays the sound of the count.
		/// </summary>
		public void Initialize(StaffEffectCollectCoin coin, int count, bool first)
		{
			transform.localScale = Vector3.one * coin.scale;
			var animator = GetComponentInChildren<Animator>();
			if (animator != null && !string.IsNullOrEmpty(coin.animationName)) animator.Play(coin.animationName);
			if (first) SoundManager.Instance.PlaySE(SoundLogicalNames.SE_SKILL_COUNT_COIN, 1f);
			StartCoroutine(Count(count, Mathf.Max(m_countTime, coin.duration)));
		}

		IEnumerator Count(int count, float time)
		{
			var elapsed = 0f;
			while (elapsed < time) {
				elapsed += Time.deltaTime;
				if (m_countText != null) m_countText.SetText(Mathf.RoundToInt(count * Mathf.Clamp01(elapsed / time)).ToString());
				yield return null;
			}
			Destroy(gameObject);
		}
	}
}
