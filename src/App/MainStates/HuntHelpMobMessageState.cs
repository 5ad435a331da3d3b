/*
 * Shows a mob's hunt-help balloon while grid input and UI visibility are locked and the layers are
 * in message mode. Closing the balloon opens help on the reserved hunt, if there is one. The
 * hunt-help action sends a help request for that hunt, if there is one, and logs an alert at the
 * mob. Both paths then return to InGameState.
 */
namespace President.App.MainStates
{
	using President.Grid;
	using President.Models;
	using President.ViewModels;
	using System;

	public class HuntHelpMobMessageState : MobMessageState
	{
		protected override void EnterImpl()
		{
			GridInput.Instance.Lock();
			GameUI.Instance.visibilityLocker.Lock();
			LayerManager.Instance.MessageMode();
			base.EnterImpl();
		}

		protected override void LeaveImpl()
		{
			LayerManager.Instance.NormalMode();
			GameUI.Instance.visibilityLocker.Unlock();
			GridInput.Instance.Unlock();
			base.LeaveImpl();
			// This runs after base.LeaveImpl has unsubscribed from mob events, so any event raised
			// while removing the mob no longer reaches this state.
			MobController.I.RemoveMob(m_mob, false);
		}

		protected override void OnMobEvent(MobController.MobEvent e)
		{
			if (e.type == MobController.MobEvent.Type.CLOSE_BALLOON)
			{
				if (Session.current.reservedHunt != null)
				{
					Session.current.reservedHunt.OpenHelp();
				}
				this.Enter<InGameState>();
				return;
			}
			if (e.type == MobController.MobEvent.Type.HUNT_HELP)
			{
				if (Session.current.reservedHunt != null)
				{
					currentUser.HuntHelpSend(Session.current.reservedHunt.id);
				}
				AlertLog.I.AddMessage(
					GameString.GetString(Message.Common_msg.HUNT_HELP_MESSAGE),
					e.mob.transform.position
				);
				e.mob.mobMessage.OnClose(true);
				this.Enter<InGameState>();
				return;
			}
			base.OnMobEvent(e);
		}
	}
}
