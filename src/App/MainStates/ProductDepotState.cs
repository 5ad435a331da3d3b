/*
 * Opens the storage panel for the current user's items; using a storage item opens the product-use
 * screen and returns to InGameState.
 */
using UnityEngine;
using President.Models;
using President.Models.Future;
using President.ViewModels;

namespace President.App.MainStates
{
	public class ProductDepotState : InGameState
	{
		public ProductDepotState () {}

		protected override void EnterImpl ()
		{
			var viewModel = new StorageViewModel(facade.currentUser);
			viewModel.OnRequestClose += Close;
			// Only storage item view models get the OnUse handler; other item kinds are shown
			// without one.
			foreach (ItemViewModel item in viewModel.items) {
				if (item is StorageItemViewModel) {
					var itemStorageViewModel = item as StorageItemViewModel;
					itemStorageViewModel.OnUseItem += OnUse;
				}
			}
			m_basePanel = panels.Show<PanelStorageItem>("ProductDepotPanel", viewModel);
		}

		public override void OnBack ()
		{
			if( !ViewPanelsHide() ) {
				Close();
			}
		}

		private void OnUse(ItemModel item) {
			GameUI.Instance.ShowProductUse(item);
			Close();
		}

		private void Close()
		{
			this.Enter<InGameState>();
		}
	}
}
