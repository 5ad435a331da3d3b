namespace President.Models
{
	/// <summary>
	/// Land in a shared map that only its owner may build on.
	/// </summary>
	public class InviolableArea
	{
		[SerializableField("userId"), Optional]
		protected XorInt m_userId;

		[SerializableField("rect")]
		protected RectArea m_rect = RectArea.Empty;

		public InviolableArea()
		{
		}

		public int userId
		{
			get { return m_userId; }
		}

		public RectArea rect
		{
			get { return m_rect; }
		}

		public void Set(RectArea rect)
		{
			m_rect = rect;
		}
	}
}
