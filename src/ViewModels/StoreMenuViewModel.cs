/*
 * Wraps one StoreCategoryGroupDef as a store menu entry, exposing the group, its name and a sprite
 * from SpriteRepresentation.UI for its iconName, all read from the group on each get.
 */
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ショップのメニュー (商品の分類) 一つの ViewModel
	/// </summary>
	public class StoreMenuViewModel : ViewModel
	{
		readonly StoreCategoryGroupDef m_group;
		readonly UserModel m_user;

		public StoreMenuViewModel(StoreCategoryGroupDef group, UserModel user)
		{
			m_group = group;
			m_user = user;
		}

		public StoreCategoryGroupDef group { get { return m_group; } }
		public string name { get { return m_group.name; } }
		public SpriteRepresentation icon { get { return SpriteRepresentation.UI(m_group.iconName); } }
	}
}
