/*
 * Destination picker with two choices: attack a rival city or go to the player's own company. The
 * attack choice checks, in order, whether attacking is open, whether the attack tutorial is
 * finished, and whether the user holds any attacker item. The own-company choice goes to friend
 * selection. Close and back hide the panels and return to InGameState.
 */
using UnityEngine;
using System.Linq;
using President.ViewModels;
using President.Networking;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Models.Apis;

namespace President
{
	namespace App
	{
		namespace MainStates
		{
			public class SelectDestinationState : PlayingState
			{
				SelectDestinationViewModel m_viewModel;

				public SelectDestinationState()
				{

				}

				protected override void EnterImpl()
				{
                    m_viewModel = new SelectDestinationViewModel();
					m_viewModel.OnSelectEnemyCompany += OnSelectEnemyCompany;
                    m_viewModel.OnSelectMyCompany += OnSelectMyCompany;
                    var panel = panels.Show<BasicPanel>("SelectDestinationPanel", m_viewModel);
					panel.OnRequestClose += Back;
					panel.OnRequestBack += Back;
					m_basePanel = panel;
				}

                void OnSelectEnemyCompany()
                {
                    // Returns before the lock when attacking is not open, so the panel stays
                    // usable.
                    if (!m_viewModel.isOpenAttack) return;
                    m_basePanel.Lock();//モジュールのニューがでないうちに連打されると困る
                    // Unfinished tutorial: the attack tutorial runs and the panels are hidden. No
                    // attacker with count above zero: an alert is shown, and dismissing it goes to
                    // InGameState. Otherwise the rival-city confirmation is entered. The lock
                    // above is not released in any of these branches.
                    if (!SceneDef.Get("TUTORIAL_ATTACK_UNLOCK_INSTRUCTION").IsFinish(Session.current.user))
                    {
                        //攻撃アイコン解放中
                        Tutorial.Instructions instructions = SerializableAsset<Tutorial.Instructions>.Get("TUTORIAL_ATTACK_INSTRUCTION");
                        Tutorial.TutorialController.Instance.ExecuteTutorial(instructions);
                        panels.Hide();
                    }
                    else if (!Session.current.user.items.GetAttackers().Any(a => a.count > 0))//攻撃アイテム保持していない
                    {
                        string message = GameString.GetString(Message.Common_msg.HAVE_NO_ATTACKER);
                        GameUI.Instance.ShowAlertDialog(message, () => manager.State<Main>().Enter<InGameState>());
                    }
                    else
                    {
                        this.manager.State<Main>().Enter<ConfirmGoToRivalCityState>();
                    }
                }

				void OnSelectMyCompany()
                {
                    // Unlike the attack choice, this goes straight to friend selection with no
                    // lock or checks.
                    this.manager.State<Main>().Enter<FriendSelectState>();
				}
				
				public override void OnBack()
				{
					// When ViewPanelsHide returns true, the back press ends there and the state
					// stays. Otherwise it leaves through Back.
					if(! ViewPanelsHide()) Back();
				}

				void Back()
				{
					// Panels are hidden before the switch to InGameState.
					panels.Hide();
					manager.State<Main>().Enter<InGameState>();
				}
			}
		}
	}
}
