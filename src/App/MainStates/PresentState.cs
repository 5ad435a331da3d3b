/*
 * Shows the player's present list, loaded from the server in pages of FETCH_LIMIT, and lets them
 * accept one present or all of them. Entering marks notices as checked, binds a view model whose
 * events drive the handlers, and requests the first page with a loading indicator. Each accept
 * reply passes through UpdateUser, which copies user totals and storage counts and then removes
 * the item or reloads the list, before a dialog reports the result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.ViewModels;
using President.Binders;
using President.Models.Future;

namespace President.App.MainStates
{
	public class PresentState : PlayingState
	{
		/// <summary>
		/// Page size; a reply shorter than this means the server has no more presents.
		/// </summary>
		private const int FETCH_LIMIT = 5;
		
		private PresentListViewModel m_viewModel = new PresentListViewModel();
		private PanelPresent m_panel;
		/// <summary>
		/// m_fetching stops overlapping page requests from repeated scroll-end events; m_hasLast
		/// stops paging once a short page has arrived.
		/// </summary>
		private bool m_fetching;
		private bool m_hasLast;
		/// <summary>
		/// Set by a single accept and cleared by accept all, so removal by id and the build button
		/// refer to the one present just accepted.
		/// </summary>
		private PresentModel m_lastAcceptedPresent;

		public PresentState () {}

		protected override void EnterImpl ()
		{
			currentUser.checkedNotice = currentUser.notice;
			currentUser.SetDirty();
			m_lastAcceptedPresent = null;
			m_hasLast = false;
			m_basePanel = m_panel = GameUI.Instance.ShowPresent();
			InitViewModel();
			FetchPresentList(true);
			panels.Manage( m_basePanel );
		}

		public override void OnBack ()
		{
			if( !ViewPanelsHide() ) {
				Close();
			}
		}
		
		private void InitViewModel()
		{
			// A fresh view model lets accept all drop the old list; the panel is rebound to it.
			m_viewModel = new PresentListViewModel();
			m_viewModel.OnAcceptAll += OnAcceptAll;
			m_viewModel.OnAccept += OnAccept;
			m_viewModel.OnScrollEnd += OnScrollEnd;
			   m_viewModel.OnRequestClose += Close;
			m_panel.GetComponent<BindingContext>().SetViewModel( m_viewModel );
		}
		
		private void FetchPresentList(bool showLoading = false)
		{
			m_fetching = true;
			// The offset is the number of presents already shown. For example, after two full
			// pages the request asks for up to 5 items starting at 10.
			PresentList api = new PresentList( m_viewModel.count, FETCH_LIMIT );
			if (showLoading) {
				WithNetwork( api.RequestWithRetry<List<PresentModel>>( OnReceivePresentList ) );
			} else {
				api.RequestWithRetry<List<PresentModel>>( OnReceivePresentList );
			}
		}
		
		private void OnReceivePresentList( Error error, List<PresentModel> presents )
		{
			if( error.hasError ) return;
			m_fetching = false;
			// Example: 3 presents returned with a limit of 5 marks the list as complete, so later
			// scroll ends do nothing.
			if (presents.Count < FETCH_LIMIT) {
				m_hasLast = true;
			}
			m_viewModel.AppendPresent(presents);
		}
		
		private void OnScrollEnd()
		{
			if (m_fetching) return;
			if (m_hasLast) return;
			FetchPresentList();
		}
		
		private void OnAcceptAll()
		{
			m_lastAcceptedPresent = null;
			WithNetwork( HttpManager.Instance.AcceptAllPresent( OnAcceptAllFinish ) );
		}
		
		private void OnAccept( object obj )
		{
			var presentViewModel = obj as PresentModel;
			if( presentViewModel == null ) return;
			var presentModel = presentViewModel;
			m_lastAcceptedPresent = presentModel;
			WithNetwork( HttpManager.Instance.AcceptPresent( presentModel.id, OnAcceptFinish ) );
		}
		
		private void OnAcceptFinish( AcceptModel model )
		{
			UpdateUser(model);
			// The error message is chosen for accpetNum at or below zero; a successful single
			// accept also plays a sound. The dialog opens in both cases.
			var message = model.accpetNum <= 0 ? GameString.GetString( Message.Common_msg.PRESENT_ACCEPT_ITEM_ERROR ) : GameString.GetString( Message.Common_msg.PRESENT_ACCEPT_ITEM_CONFIRM );
			if (model.accpetNum > 0) {
				SoundManager.Instance.PlaySE("182_e_get_present");
			}
			ShowPresentDialog( message, model );
		}
		
		private void OnAcceptAllFinish( AcceptModel model )
		{
			string message;
			if( model.notice <= 0 ) {
				message = GameString.GetString( Message.Common_msg.PRESENT_ACCEPT_ALL_ITEM_CONFIRM );
				message = string.Format(message, model.accpetNum);
			} else {
				message = GameString.GetString( Message.Common_msg.PRESENT_ACCEPT_ALL_ITEM_ERROR );
				message = string.Format(message, model.accpetNum, model.notice);
				message = message.AddPlural(model.accpetNum, "1");
				message = message.AddPlural(model.notice, "2");
			}
			UpdateUser(model, true);
			ShowPresentDialog( message, model );
		}

		private void ShowPresentDialog(string message, AcceptModel model)
		{
			// The build button appears only after a single accepted present that holds a building,
			// never after accept all. Closing the dialog leaves the state if the list is now
			// empty.
			bool showButton = model.accpetNum > 0
				&& m_lastAcceptedPresent != null
				&& m_lastAcceptedPresent.item is BuildingPresent;
			GameUI.Instance.ShowPresentDialog(message, () => { if (m_viewModel.count == 0) Close(); }, BuildStart, showButton);
		}

		private void BuildStart()
		{
			Close(() => {
				var item = m_lastAcceptedPresent.item as BuildingPresent;
				if (item != null) {
					GridFacade.Instance.StartMoveFromStorage(item.building, () => {}, false, Vector2.zero);
				}
			});
		}
		
		private void UpdateUser(AcceptModel model, bool receivedAll = false)
		{
			if( model.user != null ) {
				currentUser.coin = model.user.coin;
				currentUser.battlePoint = model.user.battlePoint;
				currentUser.notice = model.notice;
				currentUser.checkedNotice = model.notice;
				currentUser.SetDirty();
				if( model.user.defaultItems != null ) {
					currentUser.defaultItems = model.user.defaultItems;
				}
				if( model.user.eventItems != null ) {
					currentUser.eventItems = model.user.eventItems;
				}
				if( model.user.attackerItems != null ) {
					currentUser.attackerItems = model.user.attackerItems;
				}
				if( model.user.defaultItems != null || model.user.eventItems != null || model.user.attackerItems != null ) {
					currentUser.UpdateItems();
				}
			}
			if (model.storages != null) {
				foreach (StorageBuildingModel storageBuilding in model.storages) {
					StorageBuildingModel s = storageBuilding;
					// Storage counts only grow. A new building is added with the server count, and
					// an existing one only by the difference. For example, local 2 and server 5
					// adds 3, while local 4 and server 3 adds nothing.
					if (GridFacade.Instance.storageBuildings.All(x => x.building != s.building)) {
						GridFacade.Instance.storageBuildings.Add(s.building, (int)s.count, true, true);
					} else {
						StorageBuildingModel temp = GridFacade.Instance.storageBuildings.FirstOrDefault(x => x.building == s.building);
						int count = temp != null ? (int)temp.count : 0;
						if (count < (int)s.count) {
							GridFacade.Instance.storageBuildings.Add(s.building, (int)s.count - count, true, true);
						}
					}
				}
			}
			if (model.accpetNum > 0) {
				if (receivedAll) {
					currentUser.checkedNotice = currentUser.notice;
					currentUser.SetDirty();
					m_lastAcceptedPresent = null;
					m_hasLast = false;
					InitViewModel();
					FetchPresentList(true);
				} else {
					var id = m_lastAcceptedPresent.id;
					m_viewModel.RemovePresent(id);
					// After a removal, the list is refetched only when fewer than a page remain
					// and the notice count says more exist. For example, with 3 shown and notice
					// 8, the next page loads from offset 3.
					if (m_viewModel.count < FETCH_LIMIT && m_viewModel.count < model.notice) {
						FetchPresentList(true);
					}
				}
			}
		}
		
		private void Close()
		{
			Close(null);
		}
		
		private void Close(System.Action onEnterInGame)
		{
			m_panel.Hide();
			// The callback runs once InGameState has been entered, so BuildStart's building move
			// happens in the game view.
			this.Enter<InGameState>((state) => {
				if (onEnterInGame != null) {
					onEnterInGame();
				}
			});
		}
	}
}
