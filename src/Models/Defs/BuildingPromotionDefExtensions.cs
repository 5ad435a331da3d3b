/*
 * Extension checks built on BuildingPromotionDef lookups; the first two return false for a null
 * building instead of querying.
 */
using System.Linq;

namespace President.Models.Defs
{
	public static class BuildingPromotionDefExtensions
	{
		public static bool IsPromotable(this IHasBuildingParameter building)
		{
			return building != null && BuildingPromotionDef.GetPromotions(building).Any();
		}
		public static bool IsUpgradeable(this IHasBuildingParameter building)
		{
			return building != null && BuildingPromotionDef.GetRankUp(building) != null;
		}
		/// <summary>
		/// True when the last parameter can rank up but no promotion targets this def.
		/// </summary>
		public static bool IsStarter(this BuildingDef building)
		{
			return building.lastParam.IsUpgradeable() && !BuildingPromotionDef.GetTarget(building).Any();
		}
	}
}
