/*
 * Holds a mission given to Setup and, in Finish, hands it to MissionState's Setup. Entering does
 * nothing.
 */
namespace President.App.MainStates
{
	using President.Models;
	using President.ViewModels;

	public class MissionBeforeTalkState : PlayingState
	{
		MissionModel m_mission;

		public void Setup(MissionModel mission)
		{
			m_mission = mission;
		}

		protected override void EnterImpl()
		{
		}

		private void Finish()
		{
			this.Enter<MissionState>((s) => s.Setup(m_mission));
		}
	}
}
