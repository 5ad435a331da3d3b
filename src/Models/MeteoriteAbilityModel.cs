using System;

namespace President.Models
{
	/// <summary>
	/// A meteorite falling on an area; when it lands it breaks the buildings there.
	/// </summary>
	[SubClass(AreaAbilityType.METEORITE)]
	public class MeteoriteAbilityModel : AreaAbilityModel
	{
		public MeteoriteAbilityModel()
		{
		}

		public MeteoriteAbilityModel(DateTime startedAt, DateTime completedAt, RectArea area, string hash, UserModel user)
			: base(startedAt, completedAt, area, hash, user)
		{
		}
	}
}
