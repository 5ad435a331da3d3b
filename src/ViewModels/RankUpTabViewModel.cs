/*
 * Shows one item needed for a rank-up. The needed count comes from the given ItemModel, and the
 * owned count is asked of the user's items on every read.
 */
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// レベルアップ・昇格に要るアイテム一つの ViewModel。要る数と手持ちを見せる
	/// </summary>
	public class RankUpTabViewModel : ViewModel
	{
		readonly ItemModel m_item;
		readonly BuildingModel m_building;
		readonly UserModel m_user;

		/// <summary>
		/// isLevelUp is true for a level-up, false for a promotion.
		/// </summary>
		public RankUpTabViewModel(ItemModel item, BuildingModel building, UserModel user, bool isLevelUp)
		{
			m_item = item;
			m_building = building;
			m_user = user;
			this.isLevelUp = isLevelUp;
		}

		public bool isLevelUp { get; private set; }
		public ItemDef item { get { return m_item.item; } }
		public string name { get { return m_item.item.name; } }
		public SpriteRepresentation image { get { return m_item.item.icon; } }
		public int needCount { get { return m_item.count; } }
		public int haveCount { get { return m_user.items.GetCount(m_item.item); } }
		/// <summary>
		/// Owning as many as needed or more counts as enough; owning 2 of 3 does not.
		/// </summary>
		public bool isEnough { get { return haveCount >= needCount; } }

		/// <summary>
		/// "have/need", e.g. "2/3".
		/// </summary>
		public string countText { get { return string.Format("{0}/{1}", haveCount, needCount); } }
	}
}
