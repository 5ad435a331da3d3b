using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// Takes the panel's coins from the player whose panel it is.
	/// </summary>
	[SubClass(EventPanelType.COIN_DECREASE)]
	public class CoinDecreaseEventPanel : EventPanel
	{
		[SerializableField("coin")]
		protected XorInt m_coin;

		public override EventPanelType type { get { return EventPanelType.COIN_DECREASE; } }

		public override TargetObjectType targetObject { get { return TargetObjectType.Coin; } }

		public override IEnumerable<PresidentAction> CreateActions(UserModel user)
		{
			yield return new EventPanelCoinDecreaseAction(user, m_coin);
		}
	}
}
