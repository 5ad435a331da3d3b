using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// Halves the coins of the player whose panel it is.
	/// </summary>
	[SubClass(EventPanelType.COIN_HALF)]
	public class CoinHalfEventPanel : EventPanel
	{
		public override EventPanelType type { get { return EventPanelType.COIN_HALF; } }

		public override TargetObjectType targetObject { get { return TargetObjectType.Coin; } }

		public override IEnumerable<PresidentAction> CreateActions(UserModel user)
		{
			yield return new EventPanelCoinHalfAction(user);
		}
	}
}
