/*
 * Declares one method that returns an integer item value from an implementer.
 */
namespace President.Models.Skills
{
	public interface ItemCountUpPassiveSkill
	{
		int GetItemValue();
	}
}
