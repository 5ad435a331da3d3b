namespace President.Models.Defs
{
	/// <summary>
	/// How many more buildings of a group an area allows, counted as group cost.
	/// </summary>
	public class AreaBuyableLimitModel
	{
		[SerializableField("groupId")]
		protected XorInt m_group;

		[SerializableField("cost")]
		protected XorInt m_cost;

		public AreaBuyableLimitModel()
		{
		}

		public int group { get { return m_group; } }

		public int cost { get { return m_cost; } }
	}
}
