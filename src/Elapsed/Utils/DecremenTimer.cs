using UnityEngine;

namespace Elapsed.Utils
{
	/// <summary>
	/// Counts a span of seconds down on the game clock from the moment it is made; nothing needs to
	/// tick it. elapsed grows from 0 to the span, and active holds until the span has passed.
	/// </summary>
	public class DecremenTimer
	{
		private readonly float m_time;
		private readonly float m_startAt;

		public DecremenTimer(float time)
		{
			m_time = time;
			m_startAt = Time.time;
		}

		public float elapsed
		{
			get { return Mathf.Min(Time.time - m_startAt, m_time); }
		}

		public bool active
		{
			get { return Time.time - m_startAt < m_time; }
		}
	}
}
