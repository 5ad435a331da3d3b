using UnityEngine;

namespace President
{
	/// <summary>
	/// Time budget for spreading work over frames: IsValid stays true for the given number of
	/// checks, and after those only while the budget in seconds has not run out.
	/// </summary>
	public class DispatchingTimer
	{
		private readonly float m_startedAt;
		private readonly float m_budget;
		private readonly int m_minimumCount;
		private int m_count;

		public DispatchingTimer(float budget, int minimumCount)
		{
			m_startedAt = Time.realtimeSinceStartup;
			m_budget = budget;
			m_minimumCount = minimumCount;
		}

		public float elapsed { get { return Time.realtimeSinceStartup - m_startedAt; } }

		public bool IsValid
		{
			get
			{
				++m_count;
				return m_count <= m_minimumCount || elapsed < m_budget;
			}
		}
	}
}
