/*
 * Declares one method that returns an integer coin value from an implementer.
 */
namespace President.Models.Skills
{
	public interface IHasPassiveCoinValue
	{
		int GetCoinValue();
	}
}
