namespace President.Models.Skills
{
	/// <summary>
	/// A passive skill that adds coins, as a rate or a flat amount, to the buildings of an area it
	/// applies to.
	/// </summary>
	public interface AreaCoinEffectivePassiveSkill : IHasEffectBuildingModel, IHasPassiveCoinRate, IHasPassiveCoinValue
	{
	}
}
