using System;

namespace President.Models
{
	/// <summary>
	/// Leaves the building out of order until the owner pays for the repair.
	/// </summary>
	public class RepairableAbilityModel : BuildingAbilityModel
	{
		public RepairableAbilityModel()
		{
		}

		public RepairableAbilityModel(DateTime startedAt, string hash)
			: base(startedAt, DateTimeUtil.Never, hash)
		{
		}
	}
}
