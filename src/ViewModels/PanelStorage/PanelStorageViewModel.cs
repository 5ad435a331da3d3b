/*
 * Drives the storage screen. The current tab picks which of the user's buildings, items or
 * attackers are listed, and one entry can be selected. Actions on it (place, use, sell, convert,
 * expand, area store) go out as events for the owner to carry out. Lists and used/capacity counts
 * are read live from the UserModel, and SetDirty follows every change of tab or selection so the
 * view redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels.PanelStorage
{
	/// <summary>
	/// 倉庫画面 ViewModel。ビル・アイテム・スペシャリストのタブを持ち、選んだものを置く・使う・売る・変換する
	/// </summary>
	public class PanelStorageViewModel : BasicViewModel
	{
		public enum Tab
		{
			BUILDING,
			ITEM,
			ATTACKER,
		}

		readonly UserModel m_user;
		Tab m_tab;
		object m_selectedItem;

		/// <summary>
		/// 選んだビルを街に置く
		/// </summary>
		public event Action<StorageBuildingModel> OnStoragePlot = (_) => { };

		/// <summary>
		/// 選んだアイテムを使う
		/// </summary>
		public event Action<ItemModel> OnItemUse = (_) => { };

		public event Action<StorageBuildingModel, int> OnSellBuilding = (_, __) => { };
		public event Action<ItemModel, int> OnSellItem = (_, __) => { };
		public event Action<StorageBuildingModel> OnConvertBuilding = (_) => { };

		public event Command OnExpandBuildingStorage = () => { };
		public event Command OnExpandItemStorage = () => { };
		public event Command OnExpandAttackerStorage = () => { };

		/// <summary>
		/// 範囲を選んでまとめてしまう
		/// </summary>
		public event Command OnRectStore = () => { };

		public PanelStorageViewModel(UserModel user, bool openBuildingStorage)
		{
			m_user = user;
			// The attacker tab is never the opening tab.
			m_tab = openBuildingStorage ? Tab.BUILDING : Tab.ITEM;
		}

		public Tab tab
		{
			get { return m_tab; }
			// Clearing the selection here keeps an entry picked on one tab from being acted on
			// from another.
			set { m_tab = value; m_selectedItem = null; SetDirty(); }
		}

		public bool isBuildingTab { get { return m_tab == Tab.BUILDING; } }
		public bool isItemTab { get { return m_tab == Tab.ITEM; } }
		public bool isAttackerTab { get { return m_tab == Tab.ATTACKER; } }

		/// <summary>
		/// The selected StorageBuildingModel or ItemModel; null when nothing is selected.
		/// </summary>
		public object selectedItem
		{
			get { return m_selectedItem; }
			set { m_selectedItem = value; SetDirty(); }
		}

		public IEnumerable<StorageBuildingModel> buildings
		{
			// Only entries with a positive count are listed.
			get { return m_user.storageBuildings.Where(s => s.count > 0); }
		}

		public IEnumerable<ItemModel> items
		{
			// Attacker items are left out here; they are listed under attackers instead.
			get { return m_user.items.GetAll().Where(i => i.count > 0 && !i.item.isAttacker); }
		}

		public IEnumerable<ItemModel> attackers
		{
			get { return m_user.items.GetAttackers().Where(i => i.count > 0); }
		}

		public string buildingCount
		{
			// Sums the stack counts, so stacks of 3 and 2 with capacity 20 read "5/20".
			get { return string.Format("{0}/{1}", m_user.storageBuildings.Sum(s => (int)s.count), m_user.storageBuildings.capacity); }
		}

		public string itemCount
		{
			get { return string.Format("{0}/{1}", m_user.items.GetCount(), m_user.items.capacity); }
		}

		public string attackerCount
		{
			get { return string.Format("{0}/{1}", m_user.items.GetAttackerCount(), m_user.items.capacityForAttacker); }
		}

		/// <summary>
		/// The as cast yields null when the selection is of the other type, so the actions below do
		/// nothing for a mismatched selection.
		/// </summary>
		StorageBuildingModel selectedBuilding { get { return m_selectedItem as StorageBuildingModel; } }
		ItemModel selectedItemModel { get { return m_selectedItem as ItemModel; } }

		void OnBuildingTab() { tab = Tab.BUILDING; }
		void OnItemTab() { tab = Tab.ITEM; }
		void OnAttackerTab() { tab = Tab.ATTACKER; }

		void OnSelect(object item)
		{
			selectedItem = item;
		}

		void OnPlot()
		{
			if (selectedBuilding != null) OnStoragePlot(selectedBuilding);
		}

		void OnUse()
		{
			if (selectedItemModel != null) OnItemUse(selectedItemModel);
		}

		/// <summary>
		/// 売る (引数は数)
		/// </summary>
		void OnSell(object count)
		{
			// count must be a boxed int; any other type makes this unboxing cast throw.
			var num = (int)count;
			// With nothing selected no event is raised, yet SetDirty still runs so the counts
			// refresh after a sale.
			if (selectedBuilding != null) {
				OnSellBuilding(selectedBuilding, num);
			} else if (selectedItemModel != null) {
				OnSellItem(selectedItemModel, num);
			}
			SetDirty();
		}

		void OnConvert()
		{
			if (selectedBuilding != null) OnConvertBuilding(selectedBuilding);
		}

		void OnExpand()
		{
			// Routes to the expand event of the open tab.
			switch (m_tab) {
			case Tab.BUILDING: OnExpandBuildingStorage(); break;
			case Tab.ITEM: OnExpandItemStorage(); break;
			case Tab.ATTACKER: OnExpandAttackerStorage(); break;
			}
		}

		void OnRect()
		{
			OnRectStore();
		}
	}
}
