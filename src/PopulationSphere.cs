using System;
using System.Collections;
using UnityEngine;

namespace President
{
	/// <summary>
	/// A ball with a population number that flies from where people moved in to the population
	/// counter on the screen.
	/// </summary>
	public class PopulationSphere : MonoBehaviour
	{
		[SerializeField] private TextMesh m_text;
		[SerializeField] private float m_duration = 0.8f;

		/// <summary>
		/// Starts the flight. startPos is a screen position when anchorCamera is given (it places
		/// the ball in that camera's world), otherwise a position in this object's space.
		/// </summary>
		public void Setup(int value, Vector3 startPos, Transform target, Camera anchorCamera, Action onComplete)
		{
			if (m_text != null) m_text.text = (value >= 0 ? "+" : "") + value;
			var start = anchorCamera != null ? anchorCamera.ScreenToWorldPoint(startPos) : startPos;
			start.z = transform.position.z;
			StartCoroutine(Fly(start, target, onComplete));
		}

		private IEnumerator Fly(Vector3 start, Transform target, Action onComplete)
		{
			var startAt = Time.time;
			while (Time.time - startAt < m_duration)
			{
				var t = (Time.time - startAt) / m_duration;
				var end = target != null ? target.position : start;
				end.z = start.z;
				transform.position = Vector3.Lerp(start, end, t * t);
				yield return null;
			}
			onComplete.SafeInvoke();
			Destroy(gameObject);
		}
	}
}
