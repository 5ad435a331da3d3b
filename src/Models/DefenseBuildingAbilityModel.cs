using System;

namespace President.Models
{
	/// <summary>
	/// A defense building at work: it sends defenders until completedAt.
	/// </summary>
	[SubClass(BuildingAbilityType.DEFENSE_BUILDING)]
	public class DefenseBuildingAbilityModel : BuildingAbilityModel
	{
		[SerializableField("lastDefenseActionAt"), Optional]
		protected DateTime m_lastDefenseActionAt;

		[SerializableField("createDefenderCount"), Optional]
		protected XorInt m_createDefenderCount;

		[SerializableField("reported"), Optional]
		protected bool m_reported;

		public DefenseBuildingAbilityModel()
		{
		}

		public DefenseBuildingAbilityModel(DateTime startedAt, DateTime completedAt, string hash)
			: base(startedAt, completedAt, hash)
		{
		}

		public DateTime lastDefenseActionAt {
			get { return m_lastDefenseActionAt; }
			set { m_lastDefenseActionAt = value; }
		}

		/// <summary>
		/// Defenders sent out and still on the field.
		/// </summary>
		public int createDefenderCount {
			get { return m_createDefenderCount; }
			set { m_createDefenderCount = value; }
		}

		/// <summary>
		/// An attack was reported to the building.
		/// </summary>
		public bool reported {
			get { return m_reported; }
			set { m_reported = value; }
		}
	}
}
