namespace President.Models
{
	/// <summary>
	/// Values computed from the models may be kept until the models change. Update marks such a
	/// change: a value remembered under an older generation is stale.
	/// </summary>
	public class CachedValueManager
	{
		public static readonly CachedValueManager defaultManager = new CachedValueManager();

		int m_generation;

		public int generation
		{
			get { return m_generation; }
		}

		public void Update()
		{
			m_generation++;
		}
	}
}
