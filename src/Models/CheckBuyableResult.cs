namespace President.Models
{
	/// <summary>
	/// Outcome of checking whether a building can be bought or moved. Compared by reference like
	/// PayableResult; each failure carries the alert shown to the player.
	/// </summary>
	public class CheckBuyableResult
	{
		public static readonly CheckBuyableResult Succeeded = new CheckBuyableResult(null);
		public static readonly CheckBuyableResult FailedByLimit = new CheckBuyableResult(Message.Common_msg.BUILD_ERROR_FAILED_BY_BUYABLE_LIMIT);
		public static readonly CheckBuyableResult FailedByCoin = new CheckBuyableResult(Message.Common_msg.BUILD_ERROR_FAILED_BY_COIN);
		public static readonly CheckBuyableResult FailedByGold = new CheckBuyableResult(Message.Common_msg.BUILD_ERROR_FAILED_BY_CASH);
		public static readonly CheckBuyableResult FailedByBattlePoint = new CheckBuyableResult(Message.Common_msg.BUILD_ERROR_FAILED_BY_BATTLE_POINT);
		public static readonly CheckBuyableResult FailedByItem = new CheckBuyableResult(Message.Common_msg.BUILD_ERROR_FAILED_BY_ITEM);

		private readonly Message.Common_msg? m_message;

		private CheckBuyableResult(Message.Common_msg? message)
		{
			m_message = message;
		}

		public bool succeeded
		{
			get { return this == Succeeded; }
		}

		/// <summary>
		/// The alert text of a failure; empty for Succeeded.
		/// </summary>
		public string GetMsg()
		{
			return m_message.HasValue ? GameString.GetString(m_message.Value) : string.Empty;
		}

		public static CheckBuyableResult FromPayableResult(PayableResult result)
		{
			if (result == PayableResult.Succeeded) return Succeeded;
			if (result == PayableResult.InsufficientCoin) return FailedByCoin;
			if (result == PayableResult.InsufficientGold) return FailedByGold;
			if (result == PayableResult.InsufficientBattlePoint) return FailedByBattlePoint;
			return FailedByItem;
		}

		public static implicit operator bool(CheckBuyableResult result)
		{
			return result.succeeded;
		}
	}
}
