/*
 * Branchless buyout. Like the branch version, it fixes the hash, outcome, coin cost and duration
 * at construction, and PrepareImpl charges the coins and locks the target. In ExecuteImpl it
 * records a buyout whose second reference is the user's own reference rather than a branch, and
 * emits BUYOUT on the target.
 */
using System;

namespace President.Models
{
	/// <summary>
	/// Starts a buyout of another player's building by the user directly, where the area's
	/// setting has buyouts made without a branch.
	/// </summary>
	[PresidentAction(ActionType.Buyout_createByUser)]
	[MultiPlayAction(true)]
	public class StartBuyoutByUserAction : BuildingAction
	{
		[SerializableField("buyoutHash", "生成する買収")]
		protected string m_buyoutHash;
		[SerializableField("isBuyout", "買収が成功するか")]
		protected bool m_isBuyout;
		[SerializableField("coin", "買収に支払うコイン")]
		protected int m_coin;
		[SerializableField("buyoutTime", "買収にかかる時間")]
		protected TimeSpan m_buyoutTime;

		public StartBuyoutByUserAction() : base() {}
		public StartBuyoutByUserAction(BuildingModel target, bool isBuyout, int coin, TimeSpan buyoutTime)
			: base(target)
		{
			// Generated once, here, so every run of this action creates a buyout with the same
			// hash.
			m_buyoutHash = HashGenerator.defaultGenerator.Generate();
			m_isBuyout = isBuyout;
			m_coin = coin;
			m_buyoutTime = buyoutTime;
		}

		public override bool PrepareImpl(UserModel user)
		{
			if(IsManageable(user))
				user.Pay(new PriceModel(m_coin, 0, 0));
			// Only the target is locked, because no branch takes part.
			Lock(GetValue(user.buildings));
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var target = GetValue(user.buildings);
			// The slot that holds the branch reference in StartBuyoutAction holds the user's
			// reference here.
			var buyout = new BuyoutBuildingModel(target.Reference(), user.Reference, m_buyoutHash, time, time + m_buyoutTime, m_isBuyout, m_coin);
			currentSession.buyouts.Add(buyout);
			// The user, not a branch owner, is named as the buyer in the event.
			target.Emit(BuildingModel.EventType.BUYOUT, new BuildingModel.BuyoutEventArgs(target.user, user.Reference, m_isBuyout));
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class StartBuyoutByUserActionExtensions
	{
		public static StartBuyoutByUserAction BuyoutByUser(this IHasUserExecutor user, BuildingModel target, bool isBuyout, int coin, TimeSpan buyoutTime)
		{
			return user.Execute(new StartBuyoutByUserAction(target, isBuyout, coin, buyoutTime));
		}
	}
}
