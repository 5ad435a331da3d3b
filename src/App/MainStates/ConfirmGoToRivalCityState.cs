/*
 * Confirms a jump to a rival player's city. SetUp must store the target user id before the state
 * is entered. The panel's OK button goes through a shield check first, and a successful
 * AttackEntry call moves on to the visit state.
 */
using System;
using President.Binders;
using President.Common;
using President.Models;
using President.Models.Apis;
using President.Networking;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates
{
	public class ConfirmGoToRivalCityState : PlayingState
	{
		public ConfirmGoToRivalCityState () {}

		/// <summary>
		/// Target user id from SetUp. It stays 0 if SetUp was never called and is sent as-is in
		/// AttackEntry.
		/// </summary>
		int m_targetUserId;

		protected override void EnterImpl ()
		{
			var viewModel = new ConfirmGoToRivalCityViewModel ();
			viewModel.OnOk += CheckGoToRival;
			viewModel.OnCancel += OnBack;

			m_basePanel = panels.Show<BasicPanel> ("ConfirmGoToRivalCityPanel", viewModel);
			panels.Manage (m_basePanel);
		}

		public void SetUp (int userId)
		{
			m_targetUserId = userId;
		}

		void CheckGoToRival ()
		{
			var loginModel = Session.current.sourceLoginModel as SingleLoginModel;
			// Only for a single-login session whose shield has not expired yet. There an extra
			// confirm appears, and declining it does nothing, which leaves this panel open.
			if (loginModel != null && TimeProvider.time < loginModel.shield.expireAt) {
				GameUI.Instance.ShowConfirmPanel (GameString.GetString (Message.Common_msg.DISABLE_SHIELD_CONFIRM),
				                         () => { GoToRivalCity(); },
				                         () => { });
				return;
			}
			GoToRivalCity ();
		}

		void GoToRivalCity ()
		{
			var api = new AttackEntry (m_targetUserId,0);
			ProcessApi<UserRelationshipModel> (api, (model) => {
				// The counter is raised only on a successful response, before switching to the
				// visit state with the returned model.
				Singleton<AttackerController>.I.attackRetryCount++;
				manager.State<Main>().Enter<VisitFriendConnectionState> (
					s => s.SetUserModel (model, false, true));
			});
		}
		public override void OnBack ()
		{
			if (!ViewPanelsHide ()) {
				this.Enter<InGameState>();
			}
		}
	}
}
