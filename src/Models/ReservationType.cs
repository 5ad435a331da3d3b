/*
 * Two members: NONE at 0 is the default and COIN is 1.
 */
namespace President.Models
{
	public enum ReservationType
	{
		NONE,
		COIN,
	}
}
