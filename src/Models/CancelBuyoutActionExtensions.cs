namespace President.Models
{
	static class CancelBuyoutActionExtensions
	{
		/// <summary>
		/// A buyout made by the user directly is cancelled with the by-user action, one made from a
		/// branch with the plain one.
		/// </summary>
		public static CancelBuyoutAction BuyoutCancel(this IHasUserExecutor user, BuyoutBuildingModel buyout)
		{
			var owner = user.GetProxyUser();
			CancelBuyoutAction action;
			if(buyout.user != null)
				action = new CancelBuyoutByUserAction(owner.buildings, buyout, owner);
			else
				action = new CancelBuyoutAction(owner.buildings, buyout, owner);
			return user.Execute(action);
		}
	}
}
