/*
 * Asks the server which bet multiplayer areas fit the given building. It then enters the login for
 * one of them, or goes back to the game when the id list is null or empty. The game UI stays
 * locked from entry until the state is left.
 */
using UnityEngine;
using President.Models;
using President.Models.Apis;
using Response = President.Models.Apis.ListBetMulti.Response;

namespace President.App.MainStates
{
	public class BetMultiSelectState : PlayingState
	{
		private BuildingModel m_model;
		
		public void Setup(BuildingModel building)
		{
			m_model = building;
		}

		#region overrides

		protected override void EnterImpl()
		{
			GameUI.Instance.Lock();
			
			this.ProcessApi<Response>(new ListBetMulti(m_model), HandleResponse);
		}
		
		private void HandleResponse(Response r)
		{
			if (r.ids.IsNullOrEmpty()) {
				this.Enter<InGameState>();
			} else {
				// Select a zone randomly
				this.Enter<BetMultiLoginState>(s => s.Setup(r.ids.Choose()));
			}
		}
		
		protected override void LeaveImpl()
		{
			GameUI.Instance.Unlock();
		}

		#endregion
	}
}
