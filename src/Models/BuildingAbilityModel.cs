using System;

namespace President.Models
{
	/// <summary>
	/// A state put on a building for a while: broken, burning, collecting for others, sending
	/// defenders. The string "type" field of the saved data picks the subclass.
	/// </summary>
	[SuperClass(typeof(BuildingAbilityType), "type", SuperClassAttribute.Type.STRING)]
	public class BuildingAbilityModel : ModelBase
	{
		[SerializableField("startedAt")]
		protected DateTime m_startedAt;

		[SerializableField("completedAt"), Optional]
		protected DateTime m_completedAt = DateTimeUtil.Never;

		public BuildingAbilityModel()
		{
		}

		public BuildingAbilityModel(DateTime startedAt, DateTime completedAt, string hash)
			: base(hash)
		{
			m_startedAt = startedAt;
			m_completedAt = completedAt;
		}

		public DateTime startedAt { get { return m_startedAt; } }

		/// <summary>
		/// Never for a state that lasts until something ends it.
		/// </summary>
		public DateTime completedAt { get { return m_completedAt; } }

		public void UpdateStatus(DateTime startedAt, DateTime completedAt)
		{
			m_startedAt = startedAt;
			m_completedAt = completedAt;
		}
	}
}
