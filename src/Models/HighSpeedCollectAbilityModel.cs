using System;

namespace President.Models
{
	/// <summary>
	/// The building fills with coins rate times as fast until completedAt.
	/// </summary>
	[SubClass(BuildingAbilityType.HIGH_SPEED_COLLECT_COIN)]
	public class HighSpeedCollectAbilityModel : BuildingAbilityModel
	{
		[SerializableField("rate"), Optional]
		protected XorFloat m_rate = 1f;

		public HighSpeedCollectAbilityModel()
		{
		}

		public HighSpeedCollectAbilityModel(DateTime startedAt, DateTime completedAt, string hash, float rate)
			: base(startedAt, completedAt, hash)
		{
			m_rate = rate;
		}

		public float rate { get { return m_rate; } }
	}
}
