namespace President.Models
{
	/// <summary>
	/// A step of an area that grows by itself: once the population reaches people, the land grows
	/// by size cells.
	/// </summary>
	public class AreaGrowing
	{
		[SerializableField("people")]
		protected XorInt m_people;

		[SerializableField("size"), Optional]
		protected XorInt m_size;

		public int people
		{
			get { return m_people; }
		}

		public int size
		{
			get { return m_size; }
		}
	}
}
