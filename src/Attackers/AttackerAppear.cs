/*
 * Drops an attacker onto its grid cell from m_height above, over m_duration seconds, then moves it
 * to the AttackerMove state.
 */
using System.Collections;
using UnityEngine;

namespace President.Attackers
{
	/// <summary>The attacker drops onto its grid position, then starts walking.</summary>
	public class AttackerAppear : AttackerState
	{
		[SerializeField] private float m_duration = 0.5f;
		[SerializeField] private float m_height = 60f;

		protected override void EnterImpl()
		{
			// Stops an earlier drop, so entering again restarts it instead of running two at once.
			StopAllCoroutines();
			StartCoroutine(Appear());
		}

		private IEnumerator Appear()
		{
			var ground = attacker.currentGridPos;
			attacker.Animate("Appear");
			var startAt = Time.time;
			while (Time.time - startAt < m_duration)
			{
				var t = (Time.time - startAt) / m_duration;
				// The attacker is placed on the ground every frame before the height is added, so
				// the offset never builds up across frames.
				PlaceAt(ground);
				// Height falls as 1 - t², slowly at first and then fast: with the defaults, at
				// 0.25 s t is 0.5 and the attacker is 45 units up.
				transform.position += Vector3.up * m_height * (1f - t * t);
				yield return null;
			}
			// The loop ends before t reaches 1, so this final placement sets the attacker exactly
			// on its cell.
			PlaceAt(ground);
			attacker.TryEnter<AttackerMove>();
		}
	}
}
