namespace President.Models
{
	/// <summary>
	/// The coin-increase panel: the user gains the panel's coins.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_coinIncrease)]
	[MultiPlayAction(false)]
	public class EventPanelCoinIncreaseAction : SingleUserCoinEventPanelAction
	{
		public EventPanelCoinIncreaseAction() {}
		public EventPanelCoinIncreaseAction(UserModel target, int coin)
			: base(EventPanelType.COIN_INCREASE, target, coin)
		{}
	}
}
