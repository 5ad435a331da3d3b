namespace President.Models
{
	/// <summary>
	/// Ends a buyout made by the user directly, where the area's setting ties buyouts to users;
	/// differs from FinishBuyoutAction only in its action type.
	/// </summary>
	[PresidentAction(ActionType.Buyout_completeByUser)]
	[MultiPlayAction(false)]
	public class FinishBuyoutByUserAction : FinishBuyoutAction
	{
		public FinishBuyoutByUserAction() : base() {}
		public FinishBuyoutByUserAction(Buildings buildings, BuyoutBuildingModel model, UserModel user) : base(buildings, model, user) {}
	}
}
