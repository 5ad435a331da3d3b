using System;

namespace President.Models
{
	/// <summary>
	/// A building knocked out by attackers; it works again at completedAt.
	/// </summary>
	[SubClass(BuildingAbilityType.BROKEN)]
	public class BrokenBuildingAbilityModel : BuildingAbilityModel
	{
		public BrokenBuildingAbilityModel()
		{
		}

		public BrokenBuildingAbilityModel(DateTime startedAt, DateTime completedAt, string hash)
			: base(startedAt, completedAt, hash)
		{
		}
	}
}
