/*
 * Declares one method that returns an integer electricity value from an implementer.
 */
namespace President.Models.Skills
{
	public interface ElectricityCountUpPassiveSkill
	{
		int GetElectricityValue();
	}
}
