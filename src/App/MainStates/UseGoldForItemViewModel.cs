using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates
{
	/// <summary>
	/// 足りないアイテムをゴールドで補うかの確認 ViewModel。アイテムと必要なゴールドを見せる
	/// </summary>
	public class UseGoldForItemViewModel : ViewModel
	{
		readonly List<ItemModel> m_items;

		public UseGoldForItemViewModel(List<ItemModel> items)
		{
			m_items = items;
		}

		public IEnumerable<ItemModelViewModel> items
		{
			get { return m_items.Select(i => new ItemModelViewModel(i)); }
		}

		/// <summary>
		/// The gold that stands for the items.
		/// </summary>
		public int gold
		{
			get { return (int)m_items.GetGoldPrice().gold; }
		}
	}
}
