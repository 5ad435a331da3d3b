/*
 * Two-member enum: SELF is 0 and OTHER is 1, so SELF is the default.
 */
namespace President.Models.Defs
{
	public enum BuildingTypeEffectType
	{
		SELF,
		OTHER,
	}
}
