/*
 * Shows the shipping list panel for one building and turns the panel's ship, cancel and boost
 * requests into calls on that building's shippings. Setup must supply the building before the
 * state is entered. EnterImpl finds the building's shipping passive skill, whose parameters name
 * the panel prefab, and returns to the game at once if there is none. Shipping pays directly when
 * the user can afford it; otherwise it offers to buy the missing items and then ships with gold.
 * Boosting opens a confirmation panel that pays gold for the remaining time or spends tickets.
 */
using System;
using System.Collections.Generic;
using President.Models;
using President.Models.Skills;
using System.Linq;
using President.Models.Defs;
using President.ViewModels;
using President.Views;
using UnityEngine;
using Object = System.Object;

namespace President.App.MainStates
{
	public class ShippingState : PlayingState
	{
		private BuildingModel m_build;
        ShippingListViewModel m_viewModel;
		BasicPanel m_panel;

		public ShippingState()
		{
		}

		public void Setup(BuildingModel build)
		{
			m_build = build;
		}

		protected override void EnterImpl()
		{
			m_viewModel = new ShippingListViewModel(facade.currentUser, m_build);
			// パネルの表示
			m_viewModel.OnRequestClose += Close;
			m_viewModel.OnRequestBack += Close;
            m_viewModel.OnShip += Ship;
            m_viewModel.OnCancel += Cancel;
            m_viewModel.OnBoost += Boost;

			// Takes the first available skill with the SHIPPING identifier; the as-cast also gives
			// null when that skill is not a ShippingPassiveSkill.
			ShippingPassiveSkill ship = m_build.availablePassiveSkills.FirstOrDefault(x => x.descDef.identifier == PassiveSkillType.SHIPPING) as ShippingPassiveSkill;

			if(ship == null)
			{
				// Without a shipping skill, no panel is shown and the state leaves immediately.
				Close();
			}else{
				m_basePanel = m_panel = panels.Show<BasicPanel>(ship.shippingParam.panelName, m_viewModel);
			}
		}

		protected void Close()
		{
			Enter<InGameState>();
		}

		public override void OnBack()
		{
			if (ViewPanelsHide())
			{
				return;
			}
			Enter<InGameState>();
		}

        void Ship(ShippingModel s)
        {
            var user = facade.currentUser;
            if (user.IsPayable(s))
            {
				// The view model is marked as shipped before the request is sent, on both the
				// direct and the gold path.
				m_viewModel.Shiped(s);
                m_build.shippings.Ship(user, s, null);
            }
            else
            {
				// Only the missing items are offered for purchase; the gold the buy panel returns
				// is truncated to int for ShipWithGold.
				var insufficients = user.GetInsufficientPrice(s).items;
				this.ShowBuyItemPanel(insufficients, (x) => 
				{
					m_viewModel.Shiped (s);
					m_build.shippings.ShipWithGold(user, s, (int)x.gold, null);
				});
            }
        }

        void Cancel(ShippingModel s)
        {
            m_build.shippings.Cancel(s, null);
        }

        void Boost(ShippingModel s)
        {
            UserModel user = facade.currentUser;
		    SingletonBehaviour<PanelManager>.Instance.Show<PanelConfirmBoostBuilding>("ConfirmBoostBuildingPanel", (p) => {
			    p.SetDateTime(s.startedAt, null);
			    p.OnOk += () => 
				{
						// Gold is priced from the time left until startedAt; a price with no gold
						// makes OK do nothing.
						TimeSpan time = s.startedAt - SingletonBehaviour<TimeProvider>.Instance.GetTime();
					    PriceModel price = PriceModel.TimeBoostGold(time);
					    if (price.gold <= 0)
						{
							return;
						}
					    // PayableResult is used as a bool here; on failure its value selects which
					    // shortage is shown.
					    PayableResult result = facade.currentUser.IsPayable(price);
					    if(result)
					    {
						    m_build.shippings.BoostWaitTime(user, s, price, null);
					    }
					    else
					    {
						    GameUI.Instance.ShowInsufficient(result);
					    }
				};
                // The ticket button is active only if the user holds at least one TICKET-type
                // ticket and no tutorial is processing.
                bool flg = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();
			    p.SetActibeTicketButton(flg && !SingletonBehaviour<Tutorial.TutorialController>.Instance.processing);
			    p.OnUseTicket += () =>
			    {
				    Action<List<ItemModel>> action = (items) =>
				    {
					    // The ticket boost sends a price that is zero except for the chosen items.
					    m_build.shippings.BoostWaitTimeTickets(user, s, new PriceModel(0, 0, 0, items), null);
				    };
				    GameUI.Instance.ShowUseTicket(s.startedAt, action, () => {});
			    };
		    });
        }
	}
}
