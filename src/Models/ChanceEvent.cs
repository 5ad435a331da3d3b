/*
 * Describes a timed chance event as a start time, an end time and an optional reference to an
 * instructions asset. IsValid tests whether a moment falls strictly inside that window.
 */
using System;
using President.Tutorial;

namespace President.Models
{
	public class ChanceEvent
	{
		[SerializableField("startAt")]
		private DateTime m_startAt;

		[SerializableField("endAt")]
		private DateTime m_endAt;

		[SerializableField("instructions"), Optional]
		private SerializableAsset<Instructions>.Ref m_instructions;

		public ChanceEvent() {}
		public ChanceEvent( DateTime startAt, DateTime endAt, SerializableAsset<Instructions>.Ref insts ) {
			m_startAt     = startAt;
			m_endAt       = endAt;
			m_instructions = insts;
		}

		public DateTime        startAt      { get { return m_startAt;          } }
		public DateTime        endAt        { get { return m_endAt;            } }
		/// <summary>
		/// Null when no instructions reference was set or loaded.
		/// </summary>
		public Instructions    instructions { get { return m_instructions != null ? m_instructions.value : null; } }
		/// <summary>
		/// Both ends are exclusive: a time exactly equal to startAt or endAt is not valid.
		/// </summary>
		public bool            IsValid(DateTime time) { return time > m_startAt && time < m_endAt; }
	}
}
