/*
 * Declares a predicate that says whether an implementer affects a given BuildingModel.
 */
using President.Models.Defs.Internals;

namespace President.Models.Skills
{
	public interface IHasEffectBuildingModel
	{
		bool IsEffect(BuildingModel target);
	}
}
