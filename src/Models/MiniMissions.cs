using President.Models.Apis.MultiPlay;

namespace President.Models
{
	/// <summary>
	/// The small missions of a match area.
	/// </summary>
	public class MiniMissions : CollectionManager<MiniMissionModel>
	{
		/// <summary>
		/// The mission was achieved by the user: it leaves the list and the user gets its rewards.
		/// </summary>
		public void Finish(MiniMissionModel mission, Users.Ref completeUser)
		{
			if (mission == null) return;
			Remove(mission);
			var user = completeUser != null && Session.current != null ? completeUser.GetValue(Session.current) : null;
			if (user != null)
			{
				user.GetRewards(mission.rewards);
			}
		}
	}
}
