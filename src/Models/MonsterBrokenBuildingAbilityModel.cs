/*
 * Building ability of type MONSTER_BROKEN that adds nothing to RepairableAbilityModel and passes
 * its start time and hash to the base.
 */
using System;

namespace President.Models
{
	/// <summary>
	/// A building a monster trampled.
	/// </summary>
	[SubClass(BuildingAbilityType.MONSTER_BROKEN)]
	public class MonsterBrokenBuildingAbilityModel : RepairableAbilityModel
	{
		public MonsterBrokenBuildingAbilityModel()
		{
		}

		public MonsterBrokenBuildingAbilityModel(DateTime startedAt, string hash)
			: base(startedAt, hash)
		{
		}
	}
}
