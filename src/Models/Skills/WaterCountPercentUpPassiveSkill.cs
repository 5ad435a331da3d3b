/*
 * Declares one method that returns an integer water rate from an implementer.
 */
namespace President.Models.Skills
{
	public interface WaterCountPercentUpPassiveSkill
	{
		int GetWaterRate();
	}
}
