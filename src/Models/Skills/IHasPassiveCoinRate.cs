/*
 * Declares one method that returns an integer coin rate from an implementer.
 */
namespace President.Models.Skills
{
	public interface IHasPassiveCoinRate
	{
		int GetCoinRate();
	}
}
