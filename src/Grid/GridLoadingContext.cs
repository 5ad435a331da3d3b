/*
 * Reports progress as the time since construction divided by five seconds, clamped to 0..1.
 */
using UnityEngine;

namespace President.Grid
{
	public class GridLoadingContext : IProgressable
	{
		private float m_startedAt;

		public GridLoadingContext()
		{
			m_startedAt = Time.time;
		}

		float IProgressable.value { get {
			return Mathf.Clamp01((Time.time - m_startedAt) / 5.0f);
		}}
	}
}
