/*
 * Fetches the tournament list and walks the user through choosing how to enter a match. If the
 * reserved tournament id matches a listed tournament, the list is skipped. Deck selection then
 * opens at once, and EntryState follows with the reserved challenge id. Otherwise the list panel
 * is shown. A 1on1 tournament goes straight to deck selection. Other tournaments open a select
 * panel for joining the tournament, creating a room or joining a room by number. Every route into
 * a match passes ShowDeckSelectPanel first. Most view-model handlers compare
 * manager.currentChildPanel with their own panel and ignore requests from a panel that is no
 * longer current.
 */
namespace President.App.MainStates.MatchingStates
{
	using President.Models;
	using President.ViewModels;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class TournamentSelectState : Base
	{
		PanelBattle panel
		{
			get
			{
				return manager.panel;
			}
		}


		protected override void EnterImpl()
		{
			// Nothing else happens on entry; OnGetTournament continues once the list arrives.
			ProcessApi(new Models.Apis.Tournament.List(), OnGetTournament);
		}

		/// <summary>
		/// Returns true only on the list panel with no reward info open, or for an unlisted panel.
		/// Room swallows Back. Every other panel routes Back to its view model's OnRequestBack and
		/// returns false.
		/// </summary>
		public override bool OnBack()
		{
			switch (manager.currentChildPanel)
			{
				case MatchingState.ChildPanel.Input:
					m_inputViewModel.OnRequestBack.SafeInvoke();
					break;

				case MatchingState.ChildPanel.List:
					// While the reward info window is open, Back closes that window rather than
					// the list.
					if (m_isOpenningRewardInfo)
					{
						m_rewardInfoViewModel.OnRequestBack.SafeInvoke();
						return false;
					}
					else
					{
						return true;
					}

				case MatchingState.ChildPanel.Preview:
					m_previewViewModel.OnRequestBack.SafeInvoke();
					break;

				case MatchingState.ChildPanel.Room:
					break;

				case MatchingState.ChildPanel.Select:
					m_selectViewModel.OnRequestBack.SafeInvoke();
					break;

				default:
					return true;
			}
			return false;
		}

		/// <summary>
		/// This is the room number length. Input stops taking digits at this length, and JoinState
		/// is entered only at exactly this length.
		/// </summary>
		const int roomNum = 5;
		TournamentListViewModel m_listViewModel;
		BattleSelectViewModel m_selectViewModel;
		BattleInputNumberViewModel m_inputViewModel;
		BattlePreviewViewModel m_previewViewModel;
		BattleRoomViewModel m_roomViewModel;
		TournamentModel selectedTournament;
		List<TournamentModel> tournamentList;
		MatchMakingModel match;
		string partyNumber;
		BattleRewardInfoViewModel m_rewardInfoViewModel;
		/// <summary>
		/// Set while the reward info window is shown, so OnBack closes that window first.
		/// </summary>
		bool m_isOpenningRewardInfo;

		void OnGetTournament(List<TournamentModel> list)
		{
			// If there is the reservedTournamentId, auto select and enter the tournament.
			if (manager.reservedTournamentId != 0)
			{
				// If the reserved id isn't in the list, the code falls through to the normal list,
				// and the reserved id is left unchanged.
				var tournament = list.FirstOrDefault(x => x.id == manager.reservedTournamentId);
				if (tournament != null)
				{
					manager.reservedTournamentId = 0;
					manager.SetTournament(tournament);
					selectedTournament = tournament;
					// The challenge id is copied before the manager field is cleared, because the
					// deck-select callback runs later and would otherwise read 0.
					var challengeId = manager.reservedChallengeId;
					manager.reservedChallengeId = 0;
					ShowDeckSelectPanel(
						() =>
						{
							manager.State<MatchingState>().Enter<EntryState>(x =>
							{
								x.SetUserChallengeId(challengeId);
							});
						},
						() =>
						{
							// Cancelling here closes the manager, since no list panel was set up
							// on this path.
							manager.Close();
						});
					return;
				}
			}

			// The list is kept so OnList can rebuild its view model when the user comes back from
			// the select panel.
			tournamentList = list;
			manager.ChangePanel(MatchingState.ChildPanel.List);
			OnList();
		}

		/// <summary>
		/// A fresh view model is built and bound on every call, so handlers attach to the new
		/// instance only.
		/// </summary>
		void OnList()
		{
			m_listViewModel = new TournamentListViewModel(tournamentList);
			m_listViewModel.OnForward += () =>
			{
				if (manager.currentChildPanel != MatchingState.ChildPanel.List)
				{
					return;
				}

				OnSelectList();
			};
			m_listViewModel.OnDeckEdit += () =>
			{
				manager.Enter<DeckState>();
			};
			m_listViewModel.OnTutorial += () =>
			{
				GameUI.Instance.ShowConfirmPanel(
					GameString.GetString(Message.Common_msg.CONFIRM_START_TUTORIAL),
					() =>
					{
						var instructions = Tutorial.Instructions.Get("TUTORIAL_PVP_INSTRUCTION");
						SingletonBehaviour<President.Tutorial.TutorialController>.Instance.ExecuteTutorial(instructions);
						panel.Hide();
					},
					() =>
					{
					}
				);
			};
			m_listViewModel.OnInfo += () =>
			{
				m_isOpenningRewardInfo = true;
				manager.CloseEventBalloon();
				var infoPanel = panels.Show<BasicPanel>("BattleRewardInfoWIndowPanel");
				m_rewardInfoViewModel = new BattleRewardInfoViewModel(m_listViewModel.selectedTournament.model, Session.current.user);

				m_rewardInfoViewModel.OnRequestBack += () =>
				{
					m_isOpenningRewardInfo = false;
					panels.Hide(infoPanel);
				};

				m_rewardInfoViewModel.OnFoward += () =>
				{
					m_isOpenningRewardInfo = false;
					panels.Hide(infoPanel);
					// Forwarding from the info window behaves like forward on the list and still
					// passes the List-panel guard.
					m_listViewModel.OnForward();
				};

				infoPanel.GetComponent<Binders.BindingContext>().SetViewModel(m_rewardInfoViewModel);
			};
			m_listViewModel.onPlayStartComplete = () =>
			{
				panel.Hide();
			};

			panel.listPanel.GetComponent<Binders.BindingContext>().SetViewModel(m_listViewModel);

			manager.SetMsg(null);
			manager.ShowEventBalloon();

			var msgId = (Session.current.user.company.id != Constants.BillBanksCompanyId) ? "tu_lu_031" : "tu_pe_031";
			manager.Say(msgId);
		}

		void OnSelectList()
		{
			// The selected tournament is given to the manager before branching, so later states
			// see it.
			selectedTournament = m_listViewModel.selectedTournament.model;

			manager.SetTournament(selectedTournament);
			// For 1on1, cancelling deck selection leaves the list panel as it was.
			if (selectedTournament.Is1on1())
			{
				manager.CloseEventBalloon();
				ShowDeckSelectPanel(
					() =>
					{
						manager.State<MatchingState>().Enter<EntryState>();
					},
					() =>
					{
					});
			}
			else
			{
				manager.ChangePanel(MatchingState.ChildPanel.Select);
				OnSelect();
			}
		}

		/// <summary>
		/// All three actions pass through deck selection first. Only joining a room stays in this
		/// state, where it opens the Input panel.
		/// </summary>
		void OnSelect()
		{
			m_selectViewModel = new BattleSelectViewModel(selectedTournament);
			m_selectViewModel.OnTournament += () =>
			{
				if (manager.currentChildPanel != MatchingState.ChildPanel.Select)
				{
					return;
				}
				ShowDeckSelectPanel(
					() =>
					{
						manager.State<MatchingState>().Enter<EntryState>();
					},
					() =>
					{
					});
			};
			m_selectViewModel.OnCreateRoom += () =>
			{
				if (manager.currentChildPanel != MatchingState.ChildPanel.Select)
				{
					return;
				}
				ShowDeckSelectPanel(
					() =>
					{
						manager.State<MatchingState>().Enter<CreateState>();
					},
					() =>
					{
					});
			};
			m_selectViewModel.OnJoinRoom += () =>
			{
				if (manager.currentChildPanel != MatchingState.ChildPanel.Select)
				{
					return;
				}
				ShowDeckSelectPanel(
					() =>
					{
						manager.ChangePanel(MatchingState.ChildPanel.Input);
						OnInput();
					},
					() =>
					{
					});
			};
			m_selectViewModel.OnRequestBack += () =>
			{
				if (manager.currentChildPanel != MatchingState.ChildPanel.Select)
				{
					return;
				}
				manager.ChangePanel(MatchingState.ChildPanel.List);
				OnList();
			};

			panel.selectPanel.GetComponent<Binders.BindingContext>().SetViewModel(m_selectViewModel);

			manager.CloseEventBalloon();
		}

		/// <summary>
		/// Requests the cost limit for every distinct field across all of the user's decks, with up
		/// to 3 retries and a timeout of 30. A request error calls onCancel without showing any
		/// panel.
		/// </summary>
		void ShowDeckSelectPanel(Action onOk, Action onCancel)
		{
			var user = Session.current.user;

			// all field list of user's decks.
			var fieldHashList = user.decks.SelectMany(d => d.fields).Distinct().ToList();
			var request = new Models.Apis.DeckCostLimit
			{
				m_hashList = fieldHashList
			};
			manager.WithNetwork(
				request.RequestWithRetry(
					(e, limit) =>
					{
						if (e.hasError)
						{
							onCancel.SafeInvoke();
							return;
						}
						// The deck index last chosen for this tournament is restored here and
						// saved again on close, so each tournament keeps its own choice.
						var userDecks = SingletonBehaviour<Main>.Instance.playerPrefsModel.GetSelectedDeckIndex(selectedTournament.id);

						var view = new DeckViewModel(Session.current.user, limit.deckCostLimit, limit.otherAreaBuildings, limit.stockBuildings)
						{
							selectDeckIndex = userDecks
						};
						var p = GameUI.Instance.ShowSelectDeck();

						p.GetComponent<Binders.BindingContext>().SetViewModel(view);
						view.OnClose += () =>
						{
							p.Hide();
							SingletonBehaviour<Main>.Instance.playerPrefsModel.AddSelectedDeckIndex(selectedTournament.id, view.selectDeckIndex);
							SingletonBehaviour<Main>.Instance.playerPrefsModel.Save();
							// The deck is checked in order. An empty deck gets the recommended
							// deck applied once the alert is dismissed, then onOk runs. A deck
							// over the cost limit shows an alert and cancels. Any other deck runs
							// onOk. For example, with a limit of 100 a total cost of 100 passes
							// and 101 cancels.
							if (user.deck.IsEmpty())
							{
								var message = GameString.GetString(Message.Common_msg.CONFIRM_DECK_IS_EMPTY_BEFORE_PVP);
								GameUI.Instance.ShowAlertDialog(message, () =>
								{
									view.OnRecommend();
									user.ApplyDeck(Deck.CreateDeckList(view));
									onOk.SafeInvoke();
								});
							}
							else if (limit.deckCostLimit < user.deck.GetTotalCost(user))
							{
								var message = GameString.GetString(Message.Common_msg.CONFIRM_DECK_COST_OVER_BEFORE_PVP);
								GameUI.Instance.ShowAlertDialog(message, () =>
								{
									// nop.
								});
								// onCancel runs immediately, without waiting for the alert to be
								// dismissed.
								onCancel.SafeInvoke();
							}
							else
							{
								onOk.SafeInvoke();
							}
						};
						view.OnEdit += () =>
						{
							manager.Enter<DeckState>();
						};
						view.OnRequestBack += () =>
						{
							p.Hide();
							onCancel.SafeInvoke();
						};
						panels.Manage(p);
					},
					maxRetryCount:3,
					retryInterval:0,
					retryTimeout:30
				),
				null
			);
		}

		#region reservation
		/// <summary>
		/// The number is cleared each time the input panel opens, so earlier digits never carry
		/// over.
		/// </summary>
		void OnInput()
		{
			m_inputViewModel = new BattleInputNumberViewModel();
			m_inputViewModel.OnForward += () =>
			{
				if (manager.currentChildPanel != MatchingState.ChildPanel.Input)
				{
					return;
				}
				// Forward does nothing until exactly roomNum digits are entered. The manager
				// receives the number before JoinState is entered.
				if (partyNumber.Length == roomNum)
				{
					manager.partyNumber = partyNumber;
					manager.State<MatchingState>().Enter<JoinState>();
				}
			};
			m_inputViewModel.OnZero += () => { InputPartyNum(0); };
			m_inputViewModel.OnOne += () => { InputPartyNum(1); };
			m_inputViewModel.OnTwo += () => { InputPartyNum(2); };
			m_inputViewModel.OnThree += () => { InputPartyNum(3); };
			m_inputViewModel.OnFour += () => { InputPartyNum(4); };
			m_inputViewModel.OnFive += () => { InputPartyNum(5); };
			m_inputViewModel.OnSix += () => { InputPartyNum(6); };
			m_inputViewModel.OnSeven += () => { InputPartyNum(7); };
			m_inputViewModel.OnEight += () => { InputPartyNum(8); };
			m_inputViewModel.OnNine += () => { InputPartyNum(9); };
			m_inputViewModel.OnClear += () => { ClearPatryNum(); };
			m_inputViewModel.OnRequestBack += () =>
			{
				manager.ChangePanel(MatchingState.ChildPanel.Select);
				OnSelect();
			};

			ClearPatryNum();
			RefreshPartyNumber();
			panel.inputPanel.GetComponent<Binders.BindingContext>().SetViewModel(m_inputViewModel);
		}

		void RefreshPartyNumber()
		{
			// For example, "12" becomes "12---".
			var str = partyNumber.PadRight(roomNum, '-');
			m_inputViewModel.partyNumber = str;
			m_inputViewModel.SetDirty();
		}

		void InputPartyNum(int num)
		{
			// Digits beyond roomNum are dropped, so a sixth tap changes nothing.
			if (partyNumber.Length < roomNum)
			{
				partyNumber += num.ToString();
				RefreshPartyNumber();
			}
		}

		void ClearPatryNum()
		{
			partyNumber = string.Empty;
			RefreshPartyNumber();
		}
		#endregion

		/// <summary>
		/// Forward enters EntryState and Back returns to the select panel, each only while Preview
		/// is current.
		/// </summary>
		void OnPreview()
		{
			m_previewViewModel = new BattlePreviewViewModel(selectedTournament, Session.current.user);
			m_previewViewModel.OnForward += () =>
			{
				if (manager.currentChildPanel != MatchingState.ChildPanel.Preview)
				{
					return;
				}
				manager.State<MatchingState>().Enter<EntryState>();
			};
			m_previewViewModel.OnRequestBack += () =>
			{
				if (manager.currentChildPanel != MatchingState.ChildPanel.Preview)
				{
					return;
				}
				manager.ChangePanel(MatchingState.ChildPanel.Select);
				OnSelect();
			};

			panel.previewPanel.GetComponent<Binders.BindingContext>().SetViewModel(m_previewViewModel);

			manager.SetMsg(GameString.GetString(Message.Common_msg.PVP_SELECT_ROOM));
			manager.ShowEventBalloon();

			// One of six lines is chosen by a uniform value in [0,1]. The first four lines get 20%
			// each and the last two get 10% each. For example, r = 0.85 picks the fifth line.
			var r = UnityEngine.Random.value;
			var n = Session.current.user.company.id != 1 ? "pa_pe_" : "pa_lu_";
			var t =
				r < 0.2f ? n+"002" :
				r < 0.4f ? n+"220" :
				r < 0.6f ? n+"106" :
				r < 0.8f ? n+"230" :
				r < 0.9f ? n+"084" :
				n+"019";
			manager.Say(t);
		}
	}
}
