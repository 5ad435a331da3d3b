/*
 * Locks grid input and UI visibility in message mode while a mob balloon is shown, and closing it
 * returns to InGameState. Travel and challenge events act only when the mission is a
 * DummyMissionModel. If its version is incompatible, they show an update-required panel. Otherwise
 * they either visit that mission's user or enter MatchingState with its multi and challenge ids.
 */
namespace President.App.MainStates
{
	using President.Grid;
	using President.Models;
	using President.ViewModels;
	using System;

	public class TravelMobMessageState : MobMessageState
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
		}

		protected override void OnMobEvent(MobController.MobEvent e)
		{
			if (e.type == MobController.MobEvent.Type.CLOSE_BALLOON)
			{
				this.Enter<InGameState>();
				return;
			}
			if (e.type == MobController.MobEvent.Type.TRAVEL)
			{
				// A mission that isn't a DummyMissionModel falls through to the challenge check
				// and then to the base handler.
				var dummy = m_mission as DummyMissionModel;
				if (dummy != null)
				{
					if (VersionContext.IsCompatibleWith(dummy.missionCompatibleVersion) == false)
					{
						ShowUpdateRequiredPanel(() =>
							{
								// nop.
							}
						);
					}
					else
					{
						var user = dummy.GetVisitUser();
						this.Enter<VisitFriendConnectionState>((s) =>
						{
							s.SetUserModel(user, false, false);
						});
					}
					return;
				}
			}
			if (e.type == MobController.MobEvent.Type.CHALLENGE)
			{
				var dummy = m_mission as DummyMissionModel;
				if (dummy != null)
				{
					if (VersionContext.IsCompatibleWith(dummy.missionCompatibleVersion) == false)
					{
						ShowUpdateRequiredPanel(() =>
							{
								// nop.
							}
						);
					}
					else
					{
						// The balloon is closed before MatchingState is entered.
						e.mob.mobMessage.OnClose(true);
						var multiId = dummy.GetMultiId();
						var challengeId = dummy.GetChallengeId();
						this.Enter<MatchingState>((x) => x.SetMultiId(multiId, challengeId));
					}
					return;
				}
			}
			base.OnMobEvent(e);
		}
	}
}
