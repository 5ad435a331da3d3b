/*
 * Base for states tied to one mob. Setup stores the mob and mission, entering subscribes to
 * MobController events, and leaving unsubscribes. The default handler ignores other mobs' events
 * and returns to InGameState when this mob is destroyed.
 */
namespace President.App.MainStates
{
	using President.Grid;
	using President.Models;

	public class MobMessageState : PlayingState
	{
		protected Mob m_mob;

		protected MissionModel m_mission;

		public void Setup(Mob mob, MissionModel mission)
		{
			m_mob = mob;
			m_mission = mission;
		}

		protected override void EnterImpl()
		{
			MobController.Instance.OnEvent += OnMobEvent;
		}

		protected override void LeaveImpl()
		{
			MobController.Instance.OnEvent -= OnMobEvent;
		}

		protected virtual void OnMobEvent(MobController.MobEvent e)
		{
			if (e.mob != m_mob)
			{
				return;
			}
			if (e.type == MobController.MobEvent.Type.DESTROY)
			{
				this.Enter<InGameState>();
			}
		}
	}
}
