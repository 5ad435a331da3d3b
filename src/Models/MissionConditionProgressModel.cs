namespace President.Models
{
	/// <summary>
	/// How far one counted condition of a mission has come since the mission was accepted. A
	/// progress is valid only once it has a start, which accepting the mission gives it.
	/// </summary>
	public class MissionConditionProgressModel
	{
		[SerializableField("conditionId")]
		protected int m_conditionId;

		[SerializableField("value"), Optional]
		protected XorInt m_value;

		[SerializableField("started"), Optional]
		protected bool m_started;

		public MissionConditionProgressModel()
		{
		}

		public MissionConditionProgressModel(int conditionId)
		{
			m_conditionId = conditionId;
		}

		public int conditionId
		{
			get { return m_conditionId; }
		}

		public int value
		{
			get { return m_value; }
			set { m_value = value; }
		}

		public bool hasValidStartValue
		{
			get { return m_started; }
		}

		/// <summary>
		/// Counting starts from zero now.
		/// </summary>
		public void Start()
		{
			m_value = 0;
			m_started = true;
		}
	}
}
