namespace President.Models
{
	/// <summary>
	/// The coin-decrease panel: the user loses the panel's coins, at most those the user has.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_coinDecrease)]
	[MultiPlayAction(false)]
	public class EventPanelCoinDecreaseAction : SingleUserCoinEventPanelAction
	{
		public EventPanelCoinDecreaseAction() {}
		public EventPanelCoinDecreaseAction(UserModel target, int coin)
			: base(EventPanelType.COIN_DECREASE, target, -System.Math.Min(coin, target.coin))
		{}
	}
}
