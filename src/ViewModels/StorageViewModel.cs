using System.Collections.Generic;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// StoragePanelのビューモデル
	/// </summary>
	public class StorageViewModel : BasicViewModel
	{
		private ItemListViewModel m_itemView;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="user">ユーザー</param>
		public StorageViewModel(UserModel user) 
		{
			// The item list takes this view model as its parent.
			m_itemView = new ItemListViewModel(this, user);
		}

		/// <summary>
		/// アイテムのViewModelを返す
		/// </summary>
		/// <value>アイテムのViewModel</value>
		public IEnumerable<ItemViewModel> items
		{
			get
			{
				// Returns the item list's own collection, so changes to it show here.
				return m_itemView.m_items;
			}
		}
	}
}
