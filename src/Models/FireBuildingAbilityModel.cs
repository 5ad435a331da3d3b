using System;

namespace President.Models
{
	/// <summary>
	/// What a fire nobody put out leaves behind.
	/// </summary>
	[SubClass(BuildingAbilityType.FIRE)]
	public class FireBuildingAbilityModel : RepairableAbilityModel
	{
		public FireBuildingAbilityModel()
		{
		}

		public FireBuildingAbilityModel(DateTime startedAt, string hash)
			: base(startedAt, hash)
		{
		}
	}
}
