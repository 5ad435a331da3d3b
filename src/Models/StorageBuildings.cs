using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// The buildings a user keeps in storage, one entry per building parameter with its count. The
	/// storage holds capacity buildings.
	/// </summary>
	public class StorageBuildings : CollectionManager<StorageBuildingModel>
	{
		int m_capacity = int.MaxValue;

		public int capacity
		{
			get { return m_capacity; }
		}

		public void SetCapacity(int capacity)
		{
			m_capacity = capacity;
		}

		/// <summary>
		/// All stored buildings.
		/// </summary>
		int totalCount
		{
			get { return this.Sum(x => (int)x.count); }
		}

		public int Count(BuildingParameterDef param)
		{
			return this.Where(x => x.def == param).Sum(x => (int)x.count);
		}

		/// <summary>
		/// Stored buildings of the building, at any level.
		/// </summary>
		public int Count(BuildingDef building)
		{
			return this.Where(x => x.def.building == building).Sum(x => (int)x.count);
		}

		/// <summary>
		/// Storage has room for count more buildings.
		/// </summary>
		public bool Addable(int count)
		{
			return (long)totalCount + count <= m_capacity;
		}

		public bool Addable(BuildingParameterDef param, int count)
		{
			return param != null && param.building.isStorable && Addable(count);
		}

		/// <summary>
		/// Puts count buildings of the parameter in storage. Buildings a present, a gacha or a fight
		/// brings in go in even when storage is full.
		/// </summary>
		public void Add(BuildingParameterDef param, int count, bool ignoreCapacity = false, bool fromPvpReserved = false)
		{
			if (param == null || count <= 0) return;
			var entry = this.FirstOrDefault(x => x.def == param);
			if (entry == null)
			{
				base.Add(new StorageBuildingModel(param, count));
			}
			else
			{
				entry.count = (int)entry.count + count;
			}
		}

		/// <summary>
		/// Takes count buildings of the parameter out of storage; an entry with none left goes.
		/// </summary>
		public void Remove(BuildingParameterDef param, int count)
		{
			var entry = this.FirstOrDefault(x => x.def == param);
			if (entry == null) return;
			entry.count = (int)entry.count - count;
			if (entry.count <= 0)
			{
				base.Remove(entry);
			}
		}

		/// <summary>
		/// The stored buildings that count against the buying limits.
		/// </summary>
		public Buildings.CostCounter cost
		{
			get { return new Buildings.CostCounter(this.Select(x => new KeyValuePair<BuildingDef, int>(x.def.building, (int)x.count)).ToList()); }
		}
	}
}
