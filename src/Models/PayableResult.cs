/*
 * Models payment-check outcomes as fixed singleton instances compared by reference, so callers can
 * test a result as a bool.
 */
namespace President.Models
{
	public class PayableResult
	{
		public static readonly PayableResult Succeeded = new PayableResult();
		public static readonly PayableResult InsufficientCoin = new PayableResult();
		public static readonly PayableResult InsufficientGold = new PayableResult();
		public static readonly PayableResult InsufficientBattlePoint = new PayableResult();
		public static readonly PayableResult InsufficientItem = new PayableResult();
		public static readonly PayableResult CannotFillItemByGold = new PayableResult();

		/// <summary>
		/// Plain reference comparison: only the Succeeded instance gives true, and any other
		/// instance or null gives false.
		/// </summary>
		public static implicit operator bool(PayableResult result)
		{
			return result == Succeeded;
		}
	}
}
