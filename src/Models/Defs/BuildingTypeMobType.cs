/*
 * Single-member enum, so COMPLETE at 0 is also its default value.
 */
namespace President.Models.Defs
{
	public enum BuildingTypeMobType
	{
		COMPLETE,
	}
}
