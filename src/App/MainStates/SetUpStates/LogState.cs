/*
 * Shows the city log, which merges two server lists. The city log is fetched first, then the
 * attack log is fetched, converted and appended, and the combined list is sorted by time before
 * the panel is built. From the panel the player can open the banner or mail web views, visit a
 * user, replay an attack or take revenge. If either fetch fails, an alert is shown and the state
 * returns to the in-game state. Leaving resets the user's citylog counter and hides the panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using President.Models;
using President.Models.Apis;
using President.Models.WebPage;
using President.ViewModels;
using President.ViewModels.PanelStorage;

namespace President.App.MainStates.SetUpStates
{
	public class LogState : Base, IHasStateHolder
	{
		/// <summary>
		/// The state holder is exposed only through the explicit IHasStateHolder implementation.
		/// </summary>
		StateHolder m_stateHolder = new StateHolder();
		IStateHolder IHasStateHolder.GetStateHolder() { return m_stateHolder; }
		
		CityLogViewModel m_viewModel;
		CityLogModel m_logModel;
		
		protected override void EnterImpl()
		{
			var api = new GetCityLog();
			api.Request((Error e, CityLogModel o) =>
			{
				if(e.hasError)
				{
					GameUI.Instance.ShowAlertDialog(e.message, () => {OnClose();} );
					return;
				}
				OnGetLog(o);
			});
		}

		private void OnGetLog(CityLogModel logModel)
		{
			// The attack log is requested only after the city log arrives, so the merged list
			// contains both.
			var api = new AttackLog(false);
			api.Request( (e, l) => 
			{
				if(e.hasError)
				{
					GameUI.Instance.ShowAlertDialog(e.message, () => {OnClose();} );
					return;
				}
				logModel.logs.AddRange(l.Select(x => LogModel.convertFromAttackLog(x)));
				// Sorts by time, oldest first: for x.time 5 and y.time 9 the comparer returns -1,
				// so x comes before y, and equal times return 0.
				logModel.logs.Sort((x, y) => { return x.time > y.time ? 1 : (x.time < y.time) ? -1 : 0;});
				
				m_logModel = logModel;
				m_viewModel = new CityLogViewModel(logModel, OnReplay, OnRevenge);
				m_viewModel.OnClose += OnClose;
				m_viewModel.OnBanner += OnBanner;
				m_viewModel.OnVistFriend += OnVisit;
				m_viewModel.OnReadMail += OnReadMail;
				panels.Show<CityLogPanel>("CityLogPanel",m_viewModel);
			});
		}

		private void OnBanner()
		{
			// m_logModel is set only after both fetches succeed, which is when the panel that
			// raises this event is shown.
			Enter<WebViewState>((state) =>
			{
				state.Initialize( new News(m_logModel.pagePath), OnClose );
			});
		}

		private void OnVisit(President.Models.LogModel log)
		{
			// Entries without a user are ignored.
			if( log.user != null )
			{
				Enter<VisitFriendConnectionState>( ( state ) => {
					state.SetUserModel( log.user, false, false );
				}); 
			}
		}

		private void OnReadMail()
		{
			Enter<WebViewState>((state) =>
			{
				state.Initialize(new Mail( ),OnClose);
			});
		}
		
		protected override void LeaveImpl()
		{
			// The citylog counter is reset to 0 every time the state is left, whether or not the
			// panel was ever shown.
			currentUser.citylog = 0;
			// m_viewModel is still null if the state is left before both fetches finish.
			if(m_viewModel != null)
				m_viewModel.OnClose -= OnClose;
			panels.Hide();
			base.LeaveImpl();
		}
		
		public override void OnBack() { OnClose(); }
		private void OnClose()
		{
			manager.State<Main>().Enter<InGameState>();
		}

		private void OnReplay(int id )
		{
			Enter<ReplayLoginState>( ( state ) => {
				state.Setup( id );
			});
		}
		
		private void OnRevenge( int id )
		{
			var api = new AttackRevengeEntry(id);
			api.Request( (e, m) =>
            {
				if(e.hasError)
				{
					GameUI.Instance.ShowAlertDialog(e.message, () => {});
					return;
				}	
                else
                {
                    // Mission bookkeeping for revenge runs only when missions are loaded; the
                    // visit happens either way.
                    if (Session.current.missions != null)
                    {
                        Session.current.SetFlgDoRevenge();
                        Session.current.missions.CheckCondition<DoRevengeCondition>();
                    }
                    // The visit state is entered through the Main singleton's state rather than
                    // this state's Enter.
                    SingletonBehaviour<Main>.Instance.State<Main>().Enter<VisitFriendConnectionState>((state) =>
				    {
					    state.SetUserModel(m, false, true);
				    });
                }
			});
		}
	}
}
