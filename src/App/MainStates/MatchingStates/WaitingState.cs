/*
 * Shows the room panel while a match forms. On entry, it requests an AI opponent for practice
 * tournaments and subscribes to the manager's room-refresh and matching-complete callbacks. It
 * then binds a room view model to the panel for the match's team size. Once the friend team is
 * complete, an enemy search starts. After the match interval, the team is entered for random
 * matching. Cancelling calls the cancel API and returns to TournamentSelectState. Leaving
 * unsubscribes both callbacks and passes the cancel flag to multi.Release.
 */
namespace President.App.MainStates.MatchingStates
{
	using President.Models;
	using President.ViewModels;
	using System.Collections;
	using UnityEngine;

	public class WaitingState : Base
	{
		public override bool CanProcessMsg()
		{
			return true;
		}

		protected override void EnterImpl()
		{
			if (manager.match.tournament.isPractice)
			{
				ProcessApi(new Models.Apis.MatchMaking.JoinAI(manager.match.tournament.id),
					_ => { }
				);
			}
			manager.onRefreshRoom += OnRefreshRoom;
			manager.onMatchingComplete += OnMatchingComplete;

			Show();
		}

		#region view
		void Show()
		{
			manager.ChangePanel(MatchingState.ChildPanel.Room);

			m_roomViewModel = new BattleRoomViewModel(manager.match);
			m_roomViewModel.OnRequestBack += OnCancel;
			if (manager.match.Is3on3())
			{
				manager.panel.roomPanelFor3on3.GetComponent<Binders.BindingContext>().SetViewModel(m_roomViewModel);
			}
			else if (manager.match.Is2on2())
			{
				manager.panel.roomPanelFor2on2.GetComponent<Binders.BindingContext>().SetViewModel(m_roomViewModel);
			}
			else if (manager.match.Is1on1())
			{
				manager.panel.roomPanelFor1on1.GetComponent<Binders.BindingContext>().SetViewModel(m_roomViewModel);
			}
			else
			{
				manager.panel.roomPanel.GetComponent<Binders.BindingContext>().SetViewModel(m_roomViewModel);
			}

			OnRefreshRoom();
			// Cleared on each Show. OnCancel sets it once, and LeaveImpl passes it to
			// multi.Release.
			m_isCanceled = false;
		}

		protected override void LeaveImpl()
		{
			manager.onRefreshRoom -= OnRefreshRoom;
			manager.onMatchingComplete -= OnMatchingComplete;
			manager.UnregisterMsgHandler();
			multi.Release(m_isCanceled);
		}

		BattleRoomViewModel m_roomViewModel;

		bool m_isCanceled;

		/// <summary>
		/// Keeps the random-match coroutine to a single start, even though OnRefreshRoom runs on
		/// every room update.
		/// </summary>
		bool m_isStartEnterRandomMatch;

		/// <summary>
		/// Stops a repeated matching-complete notification from starting the battle a second time.
		/// </summary>
		bool m_isMatchingComplete = false;

		void OnRefreshRoom()
		{
			var match = manager.match;
			m_roomViewModel.matchMaking = match;

			if (match.Is3on3() && match.IsCompleteFriendTeam())
			{
				manager.panel.roomPanelFor3on3.GetComponent<BattleRoomFor3on3>().SearchEnemyTeam();
				if (!m_isStartEnterRandomMatch)
				{
					m_isStartEnterRandomMatch = true;
					this.StartCoroutine(WaitAndEnterRandomMatch());
				}
			}
			if (match.Is2on2() && match.IsCompleteFriendTeam())
			{
				manager.panel.roomPanelFor2on2.GetComponent<BattleRoomFor2on2>().SearchEnemyTeam();
				if (!m_isStartEnterRandomMatch)
				{
					m_isStartEnterRandomMatch = true;
					this.StartCoroutine(WaitAndEnterRandomMatch());
				}
			}
			if (match.Is1on1() && match.IsCompleteFriendTeam())
			{
				manager.panel.roomPanelFor1on1.GetComponent<BattleRoomFor1on1>().SearchEnemyTeam();
				if (!m_isStartEnterRandomMatch)
				{
					m_isStartEnterRandomMatch = true;
					this.StartCoroutine(WaitAndEnterRandomMatch());
				}
			}

			m_roomViewModel.SetDirty();
		}

		/// <summary>
		/// For 1on1, 2on2 and 3on3, c runs only after the room panel's StartBattle finishes. Any
		/// other match type runs c at once.
		/// </summary>
		void OnMatchingComplete(Command c)
		{
			if (m_isMatchingComplete)
			{
				return;
			}
			m_isMatchingComplete = true;
			if (manager.match.Is3on3())
			{
				manager.panel.roomPanelFor3on3.GetComponent<BattleRoomFor3on3>().StartBattle(
					() =>
					{
						c();
					});
			}
			else if (manager.match.Is2on2()) {
                manager.panel.roomPanelFor2on2.GetComponent<BattleRoomFor2on2>().StartBattle(
		    		() => {  
						c();
		    		});
			}
			else if (manager.match.Is1on1())
			{
				manager.panel.roomPanelFor1on1.GetComponent<BattleRoomFor1on1>().StartBattle(
					() =>
					{
						c();
					});
			}
			else
			{
				c();
			}
		}

		void OnCancel()
		{
			if (manager.currentChildPanel != MatchingState.ChildPanel.Room)
			{
				return;
			}
			if (m_isCanceled)
			{
				return;
			}
			// The blocker stays up until the cancel API answers, and the flag turns away a second
			// cancel in the meantime.
			manager.BlockerSetActive(true);
			ProcessApi(new Models.Apis.MatchMaking.Cancel(), OnCompleteCancel);
			m_isCanceled = true;
		}

		void OnCompleteCancel(UpdateModel model)
		{
			manager.BlockerSetActive(false);
			manager.State<MatchingState>().Enter<TournamentSelectState>();
		}
		#endregion

		public override bool OnBack()
		{
			// Once a friend team is complete, Back is swallowed and the room is not cancelled.
			if (manager.match.IsFriendMatch() && manager.match.IsCompleteFriendTeam())
			{
				return false;
			}
			OnCancel();
			return false;
		}

		IEnumerator WaitAndEnterRandomMatch()
		{
			yield return new WaitForSeconds(manager.match.interval);
			// The match is checked after the wait, so its state at that moment decides whether the
			// team is entered.
			if (manager.match.IsFriendMatch())
			{
				ProcessApi(new Models.Apis.MatchMaking.EntryTeam(manager.match.tournament.id),
					_ => { }
				);
			}
		}
	}
}
