/*
 * Asks whether to return to the hometown while grid input is locked. LeaveImpl unlocks input
 * whichever answer leads out of the state.
 */
using President.Binders;
using President.Common;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Networking;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates
{
	public partial class ConfirmReturnToSingleState : PlayingState
	{
		public ConfirmReturnToSingleState () {}

		protected override void EnterImpl ()
		{
			GridInput.Instance.Lock ();
			m_basePanel =  gameUI.ShowConfirmPanel (GameString.GetString (Message.Common_msg.RETURN_HOMETOWN_QUESTION),
			                         () => {
				// Yes leads to the attack result screen only in a rival city whose attack
				// preparation has finished. Any other case takes the GoToSingle path.
				if (Session.current.isRivalCity && Session.current.isPrepareAttackFinished) {
					this.Enter<AttackResultState>();
				} else {
					GoToSingle();
				}
			},
			                         () => {
				this.Enter<InGameState>();
			});
			panels.Manage (m_basePanel);
		}

		protected override void LeaveImpl ()
		{
			GridInput.Instance.Unlock ();
		}

		public override void OnBack ()
		{
			if (!ViewPanelsHide ()) {
				this.Enter<InGameState>();
			}
		}
	}
}
