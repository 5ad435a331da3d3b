using UnityEngine;

namespace President
{
	/// <summary>
	/// A stretch of the start-up whose length is measured: from its creation to End.
	/// </summary>
	public class ProfilingSegment
	{
		private readonly float m_startedAt = Time.realtimeSinceStartup;
		private float? m_endedAt;

		public void End()
		{
			m_endedAt = Time.realtimeSinceStartup;
		}

		public float duration
		{
			get { return (m_endedAt ?? Time.realtimeSinceStartup) - m_startedAt; }
		}
	}
}
