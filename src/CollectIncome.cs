using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Models;

namespace President
{
	/// <summary>
	/// A coin (or the sum of coins) coming out of a building during a staff skill: it appears
	/// after outDelay, shows outValue, moves by its pattern for duration seconds and removes
	/// itself.
	/// </summary>
	public class CollectIncome : TaskEffect
	{
		public string useSkillEffect;
		public float outDelay;
		public float duration = 1f;
		public float scale = 1f;
		public string animationName;
		public Effect.MovePattern useMovePattern;
		public float tweenPow = 1f;
		public float speed;
		public float gravityCoefficient;
		/// <summary>
		/// Plays the effect of the coin coming out.
		/// </summary>
		public bool playOutEffect = true;
		/// <summary>
		/// Moves the coin away from where it came out.
		/// </summary>
		public bool isPlayHomeTween = true;
		public bool isAutoRemove = true;
		public float destroyDelay;
		public float outValue;

		[SerializeField] tk2dTextMesh m_valueText;
		[SerializeField] GameObject m_outEffect;

		/// <summary>
		/// Records this coin among the building's collected ones and starts it.
		/// </summary>
		public void Initialize(List<StaffEffectCollectCoin> collected)
		{
			collected.Add(new StaffEffectCollectCoin {
				useSkillEffect = useSkillEffect,
				appearTime = outDelay,
				duration = duration,
				animationName = animationName,
				scale = scale,
				outValue = outValue,
				movePattern = (int)useMovePattern,
				tweenPow = tweenPow,
				speed = speed,
				gravityCoefficient = gravityCoefficient,
			});
			OnEffectInstantiate();
		}

		/// <summary>
		/// Starts the coin with the current settings.
		/// </summary>
		public void OnEffectInstantiate()
		{
			StopAllCoroutines();
			StartCoroutine(Play());
		}

		IEnumerator Play()
		{
			if (outDelay > 0f) yield return new WaitForSeconds(outDelay);

			transform.localScale = Vector3.one * scale;
			if (m_outEffect != null) m_outEffect.SetActive(playOutEffect);
			if (m_valueText != null) m_valueText.SetText("+" + ((int)outValue).ToString("#,0"));
			var animator = GetComponentInChildren<Animator>();
			if (animator != null && !string.IsNullOrEmpty(animationName)) animator.Play(animationName);

			var start = transform.localPosition;
			var time = 0f;
			while (time < duration) {
				time += Time.deltaTime;
				if (isPlayHomeTween) transform.localPosition = start + Vector3.up * Rise(Mathf.Min(time, duration));
				yield return null;
			}

			if (isAutoRemove) Destroy(gameObject, destroyDelay);
		}

		/// <summary>
		/// How far the coin has risen t seconds after coming out.
		/// </summary>
		float Rise(float t)
		{
			switch (useMovePattern) {
			case Effect.MovePattern.TWEEN:
				var rate = duration > 0f ? t / duration : 1f;
				return speed * duration * (1f - Mathf.Pow(1f - rate, tweenPow));
			case Effect.MovePattern.GRAVITY:
				return speed * t - 0.5f * gravityCoefficient * t * t;
			default:
				return speed * t;
			}
		}
	}
}
