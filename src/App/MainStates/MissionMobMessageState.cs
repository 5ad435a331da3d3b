/*
 * Closing the balloon enters MissionAcceptState for the stored mission. The mob is removed inside
 * that state's setup callback. All other events follow MobMessageState.
 */
namespace President.App.MainStates
{
	using President.Grid;
	using President.Models;
	using System;

	public class MissionMobMessageState : MobMessageState
	{
		protected override void OnMobEvent(MobController.MobEvent e)
		{
			if (e.type == MobController.MobEvent.Type.CLOSE_BALLOON)
			{
				this.Enter<MissionAcceptState>((s) =>
					{
						s.Setup(m_mission);
						MobController.Instance.RemoveMob(m_mob, false);
					}
				);
				return;
			}
			base.OnMobEvent(e);
		}
	}
}
