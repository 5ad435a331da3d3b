/*
 * Tracks the store category chosen in a tab and passes it on to the storage buttons, with id 0
 * meaning no category.
 */
using UnityEngine;


using Defs = President.Models.Defs;
using Views = President.Views;

namespace President.ViewModels
{
	public class BuildingStorageViewModel : ViewModel {
		public BuildingStorageViewModel(Game.StorageButtons buttons) {
			m_buttons = buttons;
		}
		
		private Defs.StoreCategoryGroupDef m_category;
		private Game.StorageButtons m_buttons;
		public int category {
			get {
				return m_category != null ? m_category.id : 0;
			}
			set {
				// Zero clears the selection; any other id is looked up, and the getter maps null
				// back to 0.
				m_category = (value == 0 ? null : Defs.StoreCategoryGroupDef.Get(value));
			}
		}
		
		///////////////
		// 各カテゴリ
		protected void Tab(string param)
		{
			// int.Parse throws for text that is not a number. The category is stored and marked
			// dirty before the buttons receive it.
			int category = int.Parse(param);
			this.category = category;
			this.SetDirty();
			m_buttons.SetCategory(m_category);
		}
	}
		
}
