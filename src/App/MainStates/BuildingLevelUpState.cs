/*
 * Shows the level-up panel for one building and performs the level-up once the cost is settled.
 * The building comes from SetUp or, failing that, from the grid's current selection, and the price
 * is that of the building's next-level parameters. Upgrade chooses between paying at once,
 * confirming battle-point spending, reporting a shortfall of coins, gold or battle points, or
 * buying lacking items first. Each accepted path ends in LevelUp, which starts the level-up and
 * returns to the in-game state.
 */
namespace President.App.MainStates
{
	using System.Collections.Generic;
	using System.Linq;

	using President.Grid;
	using President.Models;
	using President.Models.Apis;
	using President.Models.Defs;
	using President.ViewModels;
	using President.Views;

	public class BuildingLevelUpState : PlayingState
	{
		private BuildingModel m_building;
		private LevelUpViewModel m_viewModel;
		private BuildingParameterDef m_nextBuilding;

		public void SetUp(BuildingModel model)
		{
			this.m_building = model;
		}

		protected override void EnterImpl()
		{
			// With no building from SetUp, the selected one is used; if nothing usable is
			// selected, the state goes straight back to InGameState.
			if (m_building == null)
			{
				var building = SingletonBehaviour<GridInput>.Instance.selectedBuilding;
				// 表示されているのはモデルを無くした状態の建物で、タッチの仕方が難しいと思うので、Massをエラー処理にするのはやめとく
				if (building == null || building.buildingModel == null)
				{
					this.Enter<InGameState>();
					return;
				}

				this.m_building = building.buildingModel;
			}
			m_nextBuilding = m_building.buildingParam.GetNext();

			this.m_viewModel = new LevelUpViewModel(this.m_building, this.facade.currentUser);
			this.m_viewModel.OnClickUpgrade += this.Upgrade;
			this.m_viewModel.OnClickInfo += this.ShowBuildingInfo;
			this.m_viewModel.OnClose += this.Close;

			this.m_basePanel = this.panels.Show<PanelBuildingLevelUp>("BuildingLevelUpPanel", m_viewModel);
		}

		public override void OnBack()
		{
			if (!this.ViewPanelsHide())
			{
				Close();
			}
		}

		private void ShowBuildingInfo()
		{
			var param = this.m_building.buildingParam.GetNext();
			var vm = new InfoWindowViewModel(param.GetTemporary());
			global::President.Views.PanelManager.Instance.Show<BasicPanel>("InfoWindowPanel", vm);
		}

		private void Upgrade()
		{
			var payable = facade.currentUser.IsPayable(m_nextBuilding.levelUpPrice);
			var price = m_nextBuilding.levelUpPrice;
			if (payable)
			{
				// A price with a battle-point part needs a confirmation panel, which shows that
				// cost against the user's current battle points before LevelUp runs.
				if (price.point > 0)
				{
					global::President.Views.PanelManager.Instance.Show<global::Assets.Game.Scripts.System.UI.ConfirmGoldPanel>("ConfirmBPPanel", delegate (global::Assets.Game.Scripts.System.UI.ConfirmGoldPanel p) {
						p.message = GameString.GetString(Message.Common_msg.CONFIRM_CONSUME_BP_FOR_LEVELUP);
						p.goldCost = price.point;
						p.currentGold = currentUser.battlePoint;
						p.OnOk += () =>
						{
							LevelUp(price);
						};
					});
				}
				else
				{
					LevelUp(price);
				}
			}
			else if (payable == PayableResult.InsufficientCoin || payable == PayableResult.InsufficientGold || payable == PayableResult.InsufficientBattlePoint)
			{
				gameUI.ShowInsufficient(payable);
			}
			else
			{
				// Any other non-payable result goes through the item purchase: the same
				// battle-point confirmation comes first when points are due, then the buy panel.
				if (price.point > 0)
				{
					global::President.Views.PanelManager.Instance.Show<global::Assets.Game.Scripts.System.UI.ConfirmGoldPanel>("ConfirmBPPanel", delegate (global::Assets.Game.Scripts.System.UI.ConfirmGoldPanel p) {
						p.message = GameString.GetString(Message.Common_msg.CONFIRM_CONSUME_BP_FOR_LEVELUP);
						p.goldCost = price.point;
						p.currentGold = currentUser.battlePoint;
						p.OnOk += () => {
							// Only the missing items are bought here,
							// and then removed from the price.
							var itemsToBuy = facade.currentUser.GetInsufficientPrice(price).items;
							PriceModel itemPrice = new PriceModel(0, 0, 0, itemsToBuy);
							var finalPrice = price.Sub(itemPrice);
							ShowBuyItemPanel(itemsToBuy, goldPrice => LevelUp(finalPrice.Add(goldPrice)));
						};
					});
				}
				else
				{
					var itemsToBuy = facade.currentUser.GetInsufficientPrice(price).items;
					PriceModel itemPrice = new PriceModel(0, 0, 0, itemsToBuy);
					// finalPrice removes the lacking items from the price, and the gold the buy
					// panel passes to its callback is added back before LevelUp.
					var finalPrice = price.Sub(itemPrice);
					ShowBuyItemPanel(itemsToBuy, goldPrice => LevelUp(finalPrice.Add(goldPrice)));
				}
			}
		}

		private void LevelUp(PriceModel price)
		{
			var user = facade.currentUser;
			user.LevelUpStart(price, this.m_building);
			// The building is reselected after the configured delay only when the delay is
			// non-zero and the session is not multiplayer.
			if (ConstantsDef.Instance.buildingCreateAndSelectSpan != 0 && !Session.current.isMulti)
			{
				SingletonBehaviour<Main>.Instance.InvokeAfterSeconds(ConstantsDef.Instance.buildingCreateAndSelectSpan, () => SingletonBehaviour<GridInput>.Instance.SelectLastSelectedBuilding());
			}
			Close();
		}

		private void Close()
		{
			this.Enter<InGameState>();
		}
	}
}
