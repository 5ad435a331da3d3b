using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The buildings a building panel of the roulette may hit, and the reel of their names.
	/// </summary>
	public static class EventPanelTargets
	{
		/// <summary>
		/// The finished buildings of the players other than the user and the user's team, head
		/// offices, obstacles, roads, bridges and waterways left out.
		/// </summary>
		public static IEnumerable<BuildingModel> GetTargets(UserModel user)
		{
			var session = Session.current;
			if (session == null || user == null) return Enumerable.Empty<BuildingModel>();
			return session.buildings.Where(x => x.user != null && x.user.id != 0 && !x.user.IsSameUserOrTeam(user)
				&& x.completed && !x.IsHead() && !(x is BlankBuildingModel) && !x.isRoad && !x.isBridge && !x.isWaterway).ToList();
		}

		/// <summary>
		/// The names of the targets, the hit building's name last.
		/// </summary>
		public static IEnumerable<string> GetReelStrings(EventPanelEventParam param)
		{
			if (param == null || param.building == null)
			{
				return Session.current != null ? GetTargets(Session.current.user).Select(x => x.name).Distinct().ToList() : new List<string>();
			}
			var names = GetTargets(param.user).Where(x => x != param.building).Select(x => x.name).Distinct().Take(9).ToList();
			names.Add(param.building.name);
			return names;
		}

		public static int GetHitPosition(EventPanelEventParam param)
		{
			return GetReelStrings(param).Count() - 1;
		}
	}
}
