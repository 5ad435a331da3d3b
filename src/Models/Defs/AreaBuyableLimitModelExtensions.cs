using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
	public static class AreaBuyableLimitModelExtensions
	{
		/// <summary>
		/// The cost the limits grant to the group of the given row.
		/// </summary>
		public static int GetGroupCostCount(this List<AreaBuyableLimitModel> limits, LevelBuildingGroupDef group)
		{
			return limits.Where(x => x.group == group.group).Sum(x => x.cost);
		}
	}
}
