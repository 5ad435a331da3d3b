using System;

namespace President.Models
{
	/// <summary>
	/// Changes the buyout price of the buildings in an area while it lasts.
	/// </summary>
	[SubClass(AreaAbilityType.BUYOUT_PRICE_CHANGE)]
	public class ChangeBuyoutRateAbilityModel : AreaAbilityModel
	{
		public ChangeBuyoutRateAbilityModel()
		{
		}

		public ChangeBuyoutRateAbilityModel(DateTime startedAt, DateTime completedAt, RectArea area, string hash, UserModel user)
			: base(startedAt, completedAt, area, hash, user)
		{
		}
	}
}
