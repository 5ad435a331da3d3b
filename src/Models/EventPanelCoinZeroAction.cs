namespace President.Models
{
	/// <summary>
	/// The coin-zero panel: the user loses all coins.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_coinZero)]
	[MultiPlayAction(false)]
	public class EventPanelCoinZeroAction : SingleUserCoinEventPanelAction
	{
		public EventPanelCoinZeroAction() {}
		public EventPanelCoinZeroAction(UserModel target)
			: base(EventPanelType.COIN_ZERO, target, -target.coin)
		{}
	}
}
