using System;

namespace President.Models
{
	/// <summary>
	/// A merchant who collects the coins of the user's commercial buildings while the user is away;
	/// the coins due are collected when it completes.
	/// </summary>
	[SubClass(AreaAbilityType.COLLECT_LOGOUT_COIN_COMMERCE)]
	public class ContractMerchantAbilityModel : AreaAbilityModel
	{
		public ContractMerchantAbilityModel()
		{
		}

		public ContractMerchantAbilityModel(DateTime startedAt, DateTime completedAt, string hash, UserModel user)
			: base(startedAt, completedAt, RectArea.Empty, hash, user)
		{
		}
	}
}
