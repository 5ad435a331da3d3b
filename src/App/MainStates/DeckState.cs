/*
 * Opens the deck screen after fetching deck cost limits from the server. A failed request, closing
 * the panel or accepting returns to matching.
 */
using System.Linq;
using UnityEngine;
using President.Binders;
using President.Common;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Networking;
using President.ViewModels;

namespace President.App.MainStates
{
	public class DeckState : PlayingState
	{
		public DeckState ()
		{

		}

		BasicPanel m_panel;
		DeckViewModel m_viewModel;

		protected override void EnterImpl ()
		{
			// Field hashes from every deck, deduplicated, so the request names each one once.
			var hashList = facade.loginUser.decks.SelectMany(d => d.fields).Distinct().ToList();
			var api = new DeckCostLimit {m_hashList = hashList};
			// Up to 3 retries. The view model and panel exist only if the request succeeds.
			WithNetwork(api.RequestWithRetry((err, limit) =>
			{
				if (!err.hasError)
				{
					m_viewModel = new DeckViewModel(facade.loginUser, limit.deckCostLimit, limit.otherAreaBuildings, limit.stockBuildings);
					m_basePanel =
						m_panel = GameUI.Instance.ShowDeck();
					m_panel.GetComponent<BindingContext>().SetViewModel(m_viewModel);

					m_viewModel.OnClose += Close;
					m_viewModel.OnAcceptEnd += OnAccept;
					panels.Manage (m_basePanel);
				}
				else
				{
					this.Enter<MatchingState>();
				}
			}, maxRetryCount: 3));
		}

		void OnAccept()
		{
			Close();
		}

		public override void OnBack ()
		{
			// m_viewModel stays null until the request succeeds, so back does nothing before then.
			if (!ViewPanelsHide () && m_viewModel != null) {
				m_viewModel.Close ();
			}
		}

		// 閉じるボタン、デッキ購入ボタンが押された
		protected void Close ()
		{
			// The panel is hidden before leaving. OnAccept routes here too.
			m_panel.Hide();

			this.Enter<MatchingState>();
		}
	}
}
