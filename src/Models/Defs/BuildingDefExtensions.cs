namespace President.Models.Defs
{
	public static class BuildingDefExtensions
	{
		public static BuildingParameterDef GetDefaultParam(this BuildingDef building)
		{
			return building.defaultParam;
		}

		public static BuildingParameterDef GetLastParam(this BuildingDef building)
		{
			return building.lastParam;
		}

		/// <summary>
		/// A plain road, not a bridge or a waterway.
		/// </summary>
		public static bool IsRoad(this IHasBuildingDef building)
		{
			return building.def.isRoad;
		}
	}
}
