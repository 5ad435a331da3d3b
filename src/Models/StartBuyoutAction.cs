/*
 * Buyout started from a branch. The constructor fixes a new hash, the outcome, the coin cost and
 * the duration. PrepareImpl charges the coins to a manageable user and locks both buildings.
 * ExecuteImpl adds a BuyoutBuildingModel to the session and emits BUYOUT on the target. The Buyout
 * extension takes the target before the branch but builds the action with the branch as the
 * primary value.
 */
using System;

namespace President.Models
{
	/// <summary>
	/// Starts a buyout of another player's building from one of the user's branches. Whether it
	/// succeeds is decided when the player starts it and carried along.
	/// </summary>
	[DoubleVersionAction.Target("支社", "対象建物")]
	[PresidentAction(ActionType.Buyout_create)]
	[MultiPlayAction(true)]
	public class StartBuyoutAction : DoubleTargetAction<BuildingModel, BuildingModel>
	{
		[SerializableField("buyoutHash", "生成する買収")]
		protected string m_buyoutHash;
		[SerializableField("isBuyout", "買収が成功するか")]
		protected bool m_isBuyout;
		[SerializableField("coin", "買収に支払うコイン")]
		protected int m_coin;
		[SerializableField("buyoutTime", "買収にかかる時間")]
		protected TimeSpan m_buyoutTime;

		public StartBuyoutAction() : base() {}
		public StartBuyoutAction(BuildingModel branch, BuildingModel target, bool isBuyout, int coin, TimeSpan buyoutTime)
			: base(branch, target)
		{
			// The hash is generated once, here, so every run of this action creates a buyout with
			// the same hash.
			m_buyoutHash = HashGenerator.defaultGenerator.Generate();
			m_isBuyout = isBuyout;
			m_coin = coin;
			m_buyoutTime = buyoutTime;
		}

		public override bool PrepareImpl(UserModel user)
		{
			if(IsManageable(user))
				user.Pay(new PriceModel(m_coin, 0, 0));
			// Both buildings are locked for every user, not only for a manageable one.
			Lock(GetPrimaryValue(user.buildings));
			Lock(GetSecondaryValue(user.buildings));
			return true;
		}

		/// <summary>
		/// The buyout runs from the action's time for buyoutTime.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var branch = GetPrimaryValue(user.buildings);
			var target = GetSecondaryValue(user.buildings);
			// For example, an action at 12:00 with a buyoutTime of 2 hours gives a buyout running
			// from 12:00 to 14:00.
			var buyout = new BuyoutBuildingModel(target.Reference(), branch.Reference(), m_buyoutHash, time, time + m_buyoutTime, m_isBuyout, m_coin);
			currentSession.buyouts.Add(buyout);
			// The event carries the target's owner, the branch's owner and whether the buyout
			// succeeds.
			target.Emit(BuildingModel.EventType.BUYOUT, new BuildingModel.BuyoutEventArgs(target.user, branch.user, m_isBuyout));
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class StartBuyoutActionExtensions
	{
		public static StartBuyoutAction Buyout(this IHasUserExecutor user, BuildingModel target, BuildingModel branch, bool isBuyout, int coin, TimeSpan buyoutTime)
		{
			return user.Execute(new StartBuyoutAction(branch, target, isBuyout, coin, buyoutTime));
		}
	}
}
