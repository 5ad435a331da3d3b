/*
 * Rank-up counterpart of the level-up flow: it shows the rank-up panel for a building and promotes
 * it through the building's promotion context. The price is the user's actual price for that
 * promotion. It is paid directly when payable, reported as a shortfall for coins, gold or battle
 * points, and otherwise covered by first buying the lacking items. Promote starts the promotion
 * and returns to the in-game state.
 */
namespace President.App.MainStates
{
	using President.Grid;
	using President.Models;
	using President.Models.Apis;
	using President.Models.Defs;
	using President.ViewModels;
	using President.Views;

	public class BuildingUpgradeState : PlayingState
	{
		private BuildingModel m_building;
		private RankUpViewModel m_viewModel;
		private President.Models.PromotionContext m_context;

		public void SetUp(BuildingModel model)
		{
			this.m_building = model;
		}

		protected override void EnterImpl()
		{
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
			m_context = this.m_building.promotionContext;
			this.m_viewModel = new RankUpViewModel(this.m_building, this.facade.currentUser);
			this.m_viewModel.OnClickUpgrade += this.Upgrade;
			this.m_viewModel.OnClickBuildingInfo += this.ShowBuildingInfo;
			this.m_viewModel.OnClose += this.Close;

			this.m_basePanel = this.panels.Show<PanelRankUp>("RankUp", m_viewModel);
		}

		public override void OnBack()
		{
			if (!this.ViewPanelsHide())
			{
				Close();
			}
		}

		private void ShowBuildingInfo(BuildingDef def, BuildingModel model)
		{
			// A live model gives info for that building; without one, a temporary instance of the
			// definition is shown.
			var vm = model != null ? new InfoWindowViewModel(facade.currentUser, model) : new InfoWindowViewModel(def.GetTemporary());
			global::President.Views.PanelManager.Instance.Show<BasicPanel>("InfoWindowPanel", vm);
		}

		private void Upgrade()
		{
			var payable = facade.currentUser.IsPayable(m_context.promotion);
			var price = facade.currentUser.GetActualPrice(m_context.promotion);
			if (payable)
			{
				Promote(price);
			}
			else
			{
				if (payable == PayableResult.InsufficientCoin || payable == PayableResult.InsufficientGold || payable == PayableResult.InsufficientBattlePoint)
				{
					gameUI.ShowInsufficient(payable);
					return;
				}

				var def = m_context.promotion;
				// The lacking items are taken from the promotion definition, while finalPrice
				// starts from the actual price, drops those items and adds the gold passed back by
				// the buy panel.
				var itemsToBuy = facade.currentUser.GetInsufficientPrice(def).items;
				PriceModel itemPrice = new PriceModel(0, 0, 0, itemsToBuy);
				var finalPrice = price.Sub(itemPrice);
				ShowBuyItemPanel(itemsToBuy, goldPrice => Promote(finalPrice.Add(goldPrice)));
			}
		}

		private void Promote(PriceModel price)
		{
			var user = facade.currentUser;
			user.PromoteStart(price, m_context);
			// The delayed reselect is skipped in multiplayer sessions and when the span is zero.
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
