namespace President.Models
{
	/// <summary>
	/// The coin-half panel: the user's coins are halved.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_coinHalf)]
	[MultiPlayAction(false)]
	public class EventPanelCoinHalfAction : SingleUserCoinEventPanelAction
	{
		public EventPanelCoinHalfAction() {}
		public EventPanelCoinHalfAction(UserModel target)
			: base(EventPanelType.COIN_HALF, target, -target.coin / 2)
		{}
	}
}
