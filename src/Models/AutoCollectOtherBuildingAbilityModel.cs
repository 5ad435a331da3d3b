using System;

namespace President.Models
{
	/// <summary>
	/// The building collects from the buildings in its range until completedAt.
	/// </summary>
	[SubClass(BuildingAbilityType.AUTO_COLLECT_OTHER)]
	public class AutoCollectOtherBuildingAbilityModel : BuildingAbilityModel
	{
		public AutoCollectOtherBuildingAbilityModel()
		{
		}

		public AutoCollectOtherBuildingAbilityModel(DateTime startedAt, DateTime completedAt, string hash)
			: base(startedAt, completedAt, hash)
		{
		}
	}
}
