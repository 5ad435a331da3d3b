using System;

namespace President.Models
{
	/// <summary>
	/// The building sends out the attackers of its active skill.
	/// </summary>
	[SubClass(BuildingAbilityType.GENERATE_ATTACKER)]
	public class GenerateAttackerAbilityModel : BuildingAbilityModel
	{
		[SerializableField("lastGenerateAt"), Optional]
		protected DateTime m_lastGenerateAt;

		[SerializableField("generateAttackerCount"), Optional]
		protected XorInt m_generateAttackerCount;

		public GenerateAttackerAbilityModel()
		{
		}

		public GenerateAttackerAbilityModel(DateTime startedAt, DateTime completedAt, string hash)
			: base(startedAt, completedAt, hash)
		{
		}

		/// <summary>
		/// MinValue before the first attacker.
		/// </summary>
		public DateTime lastGenerateAt {
			get { return m_lastGenerateAt; }
			set { m_lastGenerateAt = value; }
		}

		public int generateAttackerCount {
			get { return m_generateAttackerCount; }
			set { m_generateAttackerCount = value; }
		}
	}
}
