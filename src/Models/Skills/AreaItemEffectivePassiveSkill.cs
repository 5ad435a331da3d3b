namespace President.Models.Skills
{
	/// <summary>
	/// A passive skill that adds generated items, as a rate or a flat count, to the buildings of
	/// an area it applies to.
	/// </summary>
	public interface AreaItemEffectivePassiveSkill : IHasEffectBuildingModel
	{
		int GetItemRate();

		int GetItemValue();
	}
}
