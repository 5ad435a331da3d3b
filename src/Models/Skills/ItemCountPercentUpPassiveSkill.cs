/*
 * Declares one method that returns an integer item rate from an implementer.
 */
namespace President.Models.Skills
{
	public interface ItemCountPercentUpPassiveSkill
	{
		int GetItemRate();
	}
}
