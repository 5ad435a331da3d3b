using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// The store items the player has not looked at since they were unlocked, kept with the
	/// player's settings.
	/// </summary>
	public class StoreNewArrivalItems
	{
		[SerializableField("items"), Optional]
		protected List<string> m_items = new List<string>();

		static string KeyOf(IStoreItem item)
		{
			var def = item as IStoreDef;
			return def != null ? string.Format("{0}:{1}", item.GetType().Name, def.id) : string.Format("{0}:{1}", item.GetType().Name, item.name);
		}

		/// <summary>
		/// The given items are the new ones now.
		/// </summary>
		public void Reset(IEnumerable<IStoreItem> items)
		{
			m_items.Clear();
			foreach (var item in items)
			{
				if (item != null)
				{
					m_items.Add(KeyOf(item));
				}
			}
		}

		/// <summary>
		/// The player has looked at the item.
		/// </summary>
		public void Remove(IStoreItem item)
		{
			if (item != null)
			{
				m_items.Remove(KeyOf(item));
			}
		}
	}
}
