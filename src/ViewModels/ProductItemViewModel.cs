/*
 * Describes one product a building can make, its coin and item costs, and whether the current user
 * can pay them. A null def, as the parameterless constructor leaves it, marks an inactive slot,
 * and the null-guarded getters then return empty, zero or null. Lock state comes only from the
 * message passed to the constructor.
 */
namespace President.ViewModels
{
    using Models;
	using Models.Defs;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class ProductItemViewModel : ViewModel
	{
		public class ItemViewModel : ViewModel
		{
			private Def<ItemDef>.Ref m_def;
			private int m_count;

			private ItemDef item { get { return m_def.Value; } }
			public SpriteRepresentation iconSprite { get { return item.icon; } }
			public bool actived { get { return true; } }
			/// <summary>
			/// Compares live inventory with the requirement, so owning 2 against a requirement of 3
			/// gives false.
			/// </summary>
			public bool haveItem { get { return this.count >= require; } }
			/// <summary>
			/// Read from the session on every access, so it tracks inventory changes.
			/// </summary>
			public int count { get { return Session.current.user.items.GetCount(item); } }
			public int require { get { return m_count; } }

			public ItemViewModel(int itemId, int count)
			{
                // Holds a reference to the item def, which the item property resolves through
                // Value.
                m_def = Def<ItemDef>.Get(itemId).Reference; 
				m_count = count;
			}
		}

		private BuildingProductItemDef m_def;
		public BuildingProductItemDef def { get { return m_def; } }
		public string name { get { return m_def != null ? m_def.item.name : string.Empty; } }
		public List<NeedItemModel> needItems { get { return m_def != null ? m_def.needItems : null; } }
		public int needCoins { get { return m_def != null ? m_def.needCoins : 0; } }
		public bool actived { get { return m_def != null; } }
		public bool isAttacker { get { return m_def != null && m_def.item.isAttacker; }}
		/// <summary>
		/// Any non-empty message locks the entry, and a null or empty one leaves it unlocked.
		/// </summary>
		public bool locked { get { return !string.IsNullOrEmpty(lockedMessage); } }
		public string lockedMessage { get; private set; }

		public int productItemId { get { return m_def != null ? m_def.id : 0; } }

		public SpriteRepresentation iconSprite { get { return m_def != null ? m_def.item.icon : null; } }
		/// <summary>
		/// Blank for a single unit so only other counts show a number, e.g. count 3 gives "3".
		/// </summary>
		public string productCount { get { return m_def != null && m_def.count != 1 ? m_def.count.ToString() : string.Empty; } }

		public bool needCoin { get { return m_def.needCoins > 0; } }
		public int coin { get { return m_def.needCoins; } }

		public bool isPayableCoin { get { return coin <= Session.current.user.coin; } }


		/// <summary>
		/// Creates new ItemViewModel objects on each read, one for each needed item, pairing its id
		/// with the required count.
		/// </summary>
		public ItemViewModel[] items { get { return this.needItems.Select(x => new ItemViewModel(x.id, x.count)).ToArray(); } }

		public Command onHoverInProcessing;
		public Command onHoverOutProcessing;
		public Command onStartProcessing;
		public Command onInfo;

		public ProductItemViewModel() { }
		public ProductItemViewModel(BuildingProductItemDef def, string locked = null)
		{
			m_def = def;
			this.lockedMessage = locked;
		}
	}
}
