/*
 * Declares one method that returns an integer electricity rate from an implementer.
 */
namespace President.Models.Skills
{
	public interface ElectricityCountPercentUpPassiveSkill
	{
		int GetElectricityRate();
	}
}
