using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// The items of a user, kept in the user's lists: attackers (specialists) in attackerItems,
	/// event items in eventItems, the rest in defaultItems. Storage holds capacity items and
	/// capacityForAttacker attackers; event items take no room.
	/// </summary>
	public class Items : IUserItemIndexer
	{
		public enum EventType
		{
			ADD,
			SUB,
		}

		public class Event
		{
			public Event(EventType type, ItemDef item, int count)
			{
				this.type = type;
				this.item = item;
				this.count = count;
			}

			public EventType type { get; private set; }
			public ItemDef item { get; private set; }
			public int count { get; private set; }
		}

		/// <summary>
		/// The items of each type, by the type.
		/// </summary>
		public class TypeIndexer
		{
			readonly Items m_items;

			public TypeIndexer(Items items)
			{
				m_items = items;
			}

			public IEnumerable<ItemModel> this[ItemDef.TYPE type]
			{
				get { return m_items.GetAllLists().Where(x => x.item != null && x.item.type == type && x.count > 0).ToList(); }
			}
		}

		readonly UserModel m_user;
		int m_capacity;
		int m_capacityForAttacker;

		public event Action<Event> OnEvent = delegate { };

		public Items(UserModel user)
		{
			m_user = user;
			if (user.capacity != null)
			{
				m_capacity = user.capacity.itemCapacity;
				m_capacityForAttacker = user.capacity.attackerCapacity;
			}
			tickets = new TypeIndexer(this);
		}

		public int capacity
		{
			get { return m_capacity; }
		}

		public int capacityForAttacker
		{
			get { return m_capacityForAttacker; }
		}

		public void SetCapacity(int value)
		{
			m_capacity = value;
		}

		public void SetCapacityForAttacker(int value)
		{
			m_capacityForAttacker = value;
		}

		public TypeIndexer tickets { get; private set; }

		List<ItemModel> ListOf(ItemDef item)
		{
			switch (item.type)
			{
			case ItemDef.TYPE.SPECIALIST:
				return m_user.attackerItems;
			case ItemDef.TYPE.EVENT:
				return m_user.eventItems;
			default:
				return m_user.defaultItems;
			}
		}

		IEnumerable<ItemModel> GetAllLists()
		{
			return m_user.defaultItems.Concat(m_user.attackerItems).Concat(m_user.eventItems);
		}

		public ItemModel Get(ItemDef item)
		{
			if (item == null) return null;
			return ListOf(item).FirstOrDefault(x => x.item == item);
		}

		public int GetCount(ItemDef item)
		{
			var model = Get(item);
			return model != null ? model.count : 0;
		}

		/// <summary>
		/// The items in storage, attackers and event items not counted.
		/// </summary>
		public int GetCount()
		{
			return m_user.defaultItems.Sum(x => x.count);
		}

		public int GetAttackerCount()
		{
			return m_user.attackerItems.Sum(x => x.count);
		}

		public IEnumerable<ItemModel> GetAttackers()
		{
			return m_user.attackerItems;
		}

		/// <summary>
		/// The items in storage that the user has.
		/// </summary>
		public List<ItemModel> GetAll()
		{
			return m_user.defaultItems.Where(x => x.count > 0).ToList();
		}

		/// <summary>
		/// The room storage has left for the item.
		/// </summary>
		int GetRoom(ItemDef item)
		{
			switch (item.type)
			{
			case ItemDef.TYPE.SPECIALIST:
				return Math.Max(0, m_capacityForAttacker - GetAttackerCount());
			case ItemDef.TYPE.EVENT:
				return int.MaxValue;
			default:
				return Math.Max(0, m_capacity - GetCount());
			}
		}

		public bool Addable(ItemDef item, uint count)
		{
			return item != null && count <= GetRoom(item);
		}

		/// <summary>
		/// Adds the items even beyond the room storage has.
		/// </summary>
		public void Add(ItemDef item, uint count)
		{
			if (item == null || count == 0) return;
			var model = Get(item);
			if (model == null)
			{
				ListOf(item).Add(new ItemModel(item, (int)count));
			}
			else
			{
				model.count += (int)count;
			}
			m_user.SetDirty();
			OnEvent(new Event(EventType.ADD, item, (int)count));
		}

		/// <summary>
		/// Adds as many of the items as storage has room for; returns how many.
		/// </summary>
		public uint TryAdd(ItemDef item, uint count)
		{
			if (item == null) return 0;
			var added = (uint)Math.Min((long)count, GetRoom(item));
			Add(item, added);
			return added;
		}

		/// <summary>
		/// Takes the items away; the count never goes below zero.
		/// </summary>
		public void Sub(ItemDef item, uint count)
		{
			var model = Get(item);
			if (model == null || count == 0) return;
			model.count = Math.Max(0, model.count - (int)count);
			m_user.SetDirty();
			OnEvent(new Event(EventType.SUB, item, (int)count));
		}

		public void Add(ItemModel item)
		{
			if (item != null && item.count > 0)
			{
				Add(item.item, (uint)item.count);
			}
		}

		public void Remove(ItemModel item)
		{
			if (item != null && item.count > 0)
			{
				Sub(item.item, (uint)item.count);
			}
		}

		/// <summary>
		/// Lets go of the listeners.
		/// </summary>
		public void Dispose()
		{
			OnEvent = delegate { };
		}
	}
}
