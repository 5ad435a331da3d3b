using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// Takes all the coins of the player whose panel it is.
	/// </summary>
	[SubClass(EventPanelType.COIN_ZERO)]
	public class CoinZeroEventPanel : EventPanel
	{
		public override EventPanelType type { get { return EventPanelType.COIN_ZERO; } }

		public override TargetObjectType targetObject { get { return TargetObjectType.Coin; } }

		public override IEnumerable<PresidentAction> CreateActions(UserModel user)
		{
			yield return new EventPanelCoinZeroAction(user);
		}
	}
}
