/*
 * Wraps one MissionConditions read from the serialized condition key and exposes it through a
 * getter.
 */
namespace President.Models
{
	public class MissionExtraConditions
	{
		[SerializableField("condition")]
		private MissionConditions m_conditions;

		public MissionExtraConditions(){}

		public MissionConditions conditions { get { return m_conditions; } }
	}
}
