namespace President.Models
{
	/// <summary>
	/// The coin price of extending land to the given size (width plus height of the land after the
	/// extension).
	/// </summary>
	public class AreaPrice
	{
		[SerializableField("size")]
		protected XorInt m_size;

		[SerializableField("coin")]
		protected XorInt m_coin;

		public int size
		{
			get { return m_size; }
		}

		public int coin
		{
			get { return m_coin; }
		}
	}
}
