/*
 * Shows the storage panel and routes its view-model events to actions on the login user. Setup
 * stores whether building storage opens first, and EnterImpl passes that flag into
 * PanelStorageViewModel. A building can be sold or converted only when it is disposable; otherwise
 * an alert appears. Plotting a building or using an item first closes the panel and enters
 * InGameState, then starts placement or capsule selection.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;
using President.Models.Defs;
using President.ViewModels.PanelStorage;
using President.Binders;
using President.Views;

namespace President.App.MainStates
{
	public class StorageState : PlayingState
	{
		BasicPanel m_panel;
		PanelStorageViewModel m_model;
		BasicPanel m_buildingConvertPanel;
		bool m_OpenBuildingStorage = false;
		/// <summary>
		/// Call before entering; the flag defaults to false.
		/// </summary>
		public void Setup(bool openBuildingStorage = false)
		{
			m_OpenBuildingStorage = openBuildingStorage;
		}
		protected override void EnterImpl()
		{
			m_model = new PanelStorageViewModel(facade.loginUser, m_OpenBuildingStorage);
			// The panel is stored both as the PlayingState base panel and locally, so that Close
			// can hide it.
			m_basePanel = m_panel = gameUI.ShowStorage();
			m_panel.GetComponent<BindingContext>().SetViewModel(m_model);
			m_model.OnRequestClose += Close;
			m_model.OnStoragePlot += Plot;
			m_model.OnItemUse += Use;
			m_model.OnSellBuilding += SellBuilding;
			m_model.OnSellItem += SellItem;
			m_model.OnConvertBuilding += ShowBuildingConvertPanel;
			m_model.OnExpandBuildingStorage += () => {
				gameUI.ShowExpandBuildingStorage();
			};
			m_model.OnExpandItemStorage += () => {
				gameUI.ShowExpandItemStorage();
			};
			m_model.OnExpandAttackerStorage += () => {
				gameUI.ShowExpandAttackerStorage();
			};
			m_model.OnRectStore += () => {
				this.Enter< RectStoreSelectState >();
			};
			panels.Manage(m_basePanel);
		}
		/// <summary>
		/// Close runs only when ViewPanelsHide returns false.
		/// </summary>
		public override void OnBack()
		{
			if (!ViewPanelsHide())
			{	
				Close();
			}
		}
		void SellItem(ItemModel obj, int num)
		{
			facade.loginUser.SellItem(obj, num);
		}
		void SellBuilding(StorageBuildingModel obj, int num)
		{
			if (obj.building.building.disposable)
			{
				facade.loginUser.Sell(obj, num);
			}
			else
			{
				gameUI.ShowAlertDialog("うれません", () => {});
			}
		}
		void ShowBuildingConvertPanel(StorageBuildingModel obj)
		{
			if (obj.building.building.disposable)
			{
				var model = new BuildingConvertViewModel(obj, facade.loginUser);
				m_buildingConvertPanel = SingletonBehaviour<PanelManager>.Instance.Show<PanelBuildingConvert>("BuildingConvertPanel", model);
				// After a conversion, the selection is cleared and the convert panel is hidden.
				model.OnConvert += (m, c, l) => {
					facade.loginUser.Convert(m, c, l);
					m_model.selectedItem = null;
					m_buildingConvertPanel.Hide();
				};
			}
			else
			{
				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.NOT_CONVERTABLE_BUILDING_ALERT), () => {});
			}
		}
		protected void Plot(StorageBuildingModel model)
		{
			// Close runs first, so InGameState is already entered when the move from storage
			// starts, with an empty callback and a zero offset.
			Close();
			facade.StartMoveFromStorage(model.def, ()=>{}, false, Vector2.zero);
		}

		protected void Use(ItemModel model)
		{
			Close();
			facade.loginUser.SelectCapsule(model.item.id);
		}
		
		/// <summary>
		/// Used by the close request, back, Plot and Use.
		/// </summary>
		protected void Close()
		{
			m_panel.Hide();
			this.Enter<InGameState>();
		}
	}
}
