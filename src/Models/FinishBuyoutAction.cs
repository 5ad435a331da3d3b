namespace President.Models
{
	/// <summary>
	/// Ends a buyout whose time is over: a successful one hands the building to the buyer, and the
	/// building hears how it ended (BUYOUTCOMPLETED).
	/// </summary>
	[PresidentAction(ActionType.Buyout_complete)]
	[MultiPlayAction(false)]
	public class FinishBuyoutAction : BuyoutAction
	{
		[SerializableField("buyoutLogData")]
		[Optional]
		protected BuyoutActionLogFormatter m_buyoutLogData = BuyoutActionLogFormatter.CreateEmpty();

		public FinishBuyoutAction() : base() {}
		public FinishBuyoutAction(Buildings buildings, BuyoutBuildingModel model, UserModel user) : base(buildings, model)
		{
			m_buyoutLogData = new BuyoutActionLogFormatter(model, user, model.isBuyout);
		}

		public BuyoutActionLogFormatter buyoutLogData
		{
			get { return m_buyoutLogData; }
		}

		public override bool ExecuteImpl(UserModel user)
		{
			// GetBuyout sets m_target, the building bought out.
			BuyoutBuildingModel model = this.GetBuyout(user.buildings, currentSession.buyouts);
			if (model == null)
				return false;
			Users.Ref owner = m_target.user;
			Users.Ref buyer = model.GetUser(user.buildings);
			model.Finish();
			if (model.isBuyout)
			{
				user.buildings.ChangeOwner(m_target, buyer);
			}
			m_target.Emit(BuildingModel.EventType.BUYOUTCOMPLETED, new BuildingModel.BuyoutEventArgs(owner, buyer, model.isBuyout));

			currentSession.SetDirty();
			return true;
		}
	}

	internal static class FinishBuyoutActionExtensions
	{
		/// <summary>
		/// A buyout made by the user directly ends with the by-user action, one made from a branch
		/// with the plain one.
		/// </summary>
		public static FinishBuyoutAction BuyoutComplete(this IHasUserExecutor user, BuyoutBuildingModel buyout)
		{
			var owner = user.GetProxyUser();
			FinishBuyoutAction action;
			if(buyout.user != null)
				action = new FinishBuyoutByUserAction(owner.buildings, buyout, owner);
			else
				action = new FinishBuyoutAction(owner.buildings, buyout, owner);
			return user.Execute(action);
		}
	}
}
