/*
 * Declares one method that returns an integer water value from an implementer.
 */
namespace President.Models.Skills
{
	public interface WaterCountUpPassiveSkill
	{
		int GetWaterValue();
	}
}
