using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// Gives the player whose panel it is the panel's coins.
	/// </summary>
	[SubClass(EventPanelType.COIN_INCREASE)]
	public class CoinIncreaseEventPanel : EventPanel
	{
		[SerializableField("coin")]
		protected XorInt m_coin;

		public override EventPanelType type { get { return EventPanelType.COIN_INCREASE; } }

		public override TargetObjectType targetObject { get { return TargetObjectType.Coin; } }

		public override IEnumerable<PresidentAction> CreateActions(UserModel user)
		{
			yield return new EventPanelCoinIncreaseAction(user, m_coin);
		}
	}
}
