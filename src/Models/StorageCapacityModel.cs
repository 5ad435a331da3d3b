/*
 * Keeps three groups of storage numbers, each made of a capacity, a cost, an extend amount and a
 * maximum: one group for buildings, one for items and a third group. Values arrive through the
 * serialized fields, through the twelve-argument Set, or as a whole copy from another model via
 * UpdateStorage, while the two capacity updaters change single fields. All twelve values are
 * stored as XorInt and exposed as ints.
 */
namespace President.Models
{
	public class StorageCapacityModel
	{
		[SerializableField( "building" )]
		protected XorInt m_buildingCapacity;

		[SerializableField( "buildingCost" )]
		protected XorInt m_buildingCost;

		[SerializableField( "buildingExtend" )]
		protected XorInt m_buildingExtend;

		[SerializableField( "buildingMax" )]
		protected XorInt m_buildingMax;

		[SerializableField( "item" )]
		protected XorInt m_itemCapacity;

		[SerializableField( "itemCost" )]
		protected XorInt m_itemCost;

		[SerializableField( "itemExtend" )]
		protected XorInt m_itemExtend;

		[SerializableField( "itemMax" )]
		protected XorInt m_itemMax;

		/// <summary>
		/// The third group's four fields start at 999 rather than 0 like the others, so they read
		/// 999 until something assigns them.
		/// </summary>
		[SerializableField( "attacker" )]
		[TemporaryOptional]
		protected XorInt m_attackerCapacity = 999;

		[SerializableField( "attackerCost" )]
		[TemporaryOptional]
		protected XorInt m_attackerCost = 999;

		[SerializableField( "attackerExtend" )]
		[TemporaryOptional]
		protected XorInt m_attackerExtend = 999;

		[SerializableField( "attackerMax" )]
		[TemporaryOptional]
		protected XorInt m_attackerMax = 999;


		public int buildingCapacity
		{
			get { return m_buildingCapacity; }
		}

		public int buildingCost
		{
			get { return m_buildingCost; }
		}

		public int buildingExtend
		{
			get { return m_buildingExtend; }
		}

		public int buildingMax
		{
			get { return m_buildingMax; }
		}

		/// <summary>
		/// Only itemCapacity and the third group's capacity have setters; the other values change
		/// only through the methods below or the serialized fields.
		/// </summary>
		public int itemCapacity
		{
			get { return m_itemCapacity; }
			set { m_itemCapacity = value; }
		}

		public int itemCost
		{
			get { return m_itemCost; }
		}

		public int itemExtend
		{
			get { return m_itemExtend; }
		}

		public int itemMax
		{
			get { return m_itemMax; }
		}

		public int attackerCapacity {
			get { return m_attackerCapacity; }
			set { m_attackerCapacity = value; }
		}

		public int attackerCost {
			get { return m_attackerCost; }
		}

		public int attackerExtend {
			get { return m_attackerExtend; }
		}

		public int attackerMax {
			get { return m_attackerMax; }
		}

		/// <summary>
		/// Assigns all twelve fields in argument order; every parameter is an int, so swapped
		/// arguments compile without error and silently mix the groups.
		/// </summary>
		public void Set( int buildingCapacity , int buildingCost , int buildingExtend , int buildingMax , int itemCapacity , int itemCost , int itemExtend , int itemMax , int attackerCapacity , int attackerCost , int attackerExtend , int attackerMax )
		{
			m_buildingCapacity = buildingCapacity;
			m_buildingCost = buildingCost;
			m_buildingExtend = buildingExtend;
			m_buildingMax = buildingMax;
			m_itemCapacity = itemCapacity;
			m_itemCost = itemCost;
			m_itemExtend = itemExtend;
			m_itemMax = itemMax;
			m_attackerCapacity = attackerCapacity;
			m_attackerCost = attackerCost;
			m_attackerExtend = attackerExtend;
			m_attackerMax = attackerMax;
		}

		/// <summary>
		/// Copies all twelve values from updateModel through its int properties; a null updateModel
		/// throws on the first read, before any field changes.
		/// </summary>
		public void UpdateStorage( StorageCapacityModel updateModel )
		{
			m_buildingCapacity = updateModel.buildingCapacity;
			m_buildingCost = updateModel.buildingCost;
			m_buildingExtend = updateModel.buildingExtend;
			m_buildingMax = updateModel.buildingMax;
			m_itemCapacity = updateModel.itemCapacity;
			m_itemCost = updateModel.itemCost;
			m_itemExtend = updateModel.itemExtend;
			m_itemMax = updateModel.itemMax;
			m_attackerCapacity = updateModel.attackerCapacity;
			m_attackerCost = updateModel.attackerCost;
			m_attackerExtend = updateModel.attackerExtend;
			m_attackerMax = updateModel.attackerMax;
		}

		/// <summary>
		/// Changes only the building capacity and leaves its cost, extend and max as they were.
		/// </summary>
		public void UpdateStorageBuildingCapacity( int count )
		{
			m_buildingCapacity = count;
		}

		public void UpdateStorageItemCapacity( int count )
		{
			m_itemCapacity = count;
		}
	}
}
