/*
 * Holds NPC timing and strategy settings and merges two sets field by field.
 */
namespace President.Models {
	using President.Models.Npc;
	using System.Collections.Generic;

	/// <summary>
	/// ユーザーリストのData
	/// </summary>
	public class NpcParameter {
		[Optional]
		[SerializableField("npcStrategy")]
		private List<Strategy> m_npcStrategy;
		[SerializableField("npcDuration")]
		[Optional]
		private XorFloat m_npcDuration = 2.5f;
		[SerializableField("npcDurationError")]
		[Optional]
		private XorFloat m_npcDurationError = 0f;

		public NpcParameter() {
		}
		
		public NpcParameter(float duration, float durationError, List<Strategy> strategy)
		{
			m_npcDuration = duration;
			m_npcDurationError = durationError;
			m_npcStrategy = strategy;
		}
		
		/// <summary>
		/// Each field of a wins unless it is zero or null, in which case b's value is used; if a is
		/// null, b itself is returned. For example, a with duration 0 and error 0.5 over b with
		/// duration 2.5 gives duration 2.5 and error 0.5.
		/// </summary>
		public static NpcParameter CreateOverride(NpcParameter a, NpcParameter b)
		{
			if (a == null) return b;
			return new NpcParameter(a.npcDuration != 0 ? a.npcDuration : b.npcDuration,
			                        a.npcDurationError != 0 ? a.npcDurationError : b.npcDurationError,
			                        a.npcStrategy != null ? a.npcStrategy : b.npcStrategy);
		}
		
		public float npcDuration
		{
			get { return m_npcDuration; }
		}
		
		public float npcDurationError {
			get { return m_npcDurationError; }
		}
		
		public List<Strategy> npcStrategy {
			get { return m_npcStrategy; }
		}
	}
}
