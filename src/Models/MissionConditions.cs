/*
 * Holds a mission's attack count, filled from the serialized attackCount key.
 */
namespace President.Models
{
	public class MissionConditions
	{
		[SerializableField("attackCount")]
		private int m_attackCount;

		public MissionConditions(){}

		public int attackCount { get { return m_attackCount; } }
	}
}
