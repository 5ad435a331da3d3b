/*
 * Coin collection from one building. The constructor fixes the coin amount and the time.
 * PrepareImpl credits the coins to a manageable user, and ExecuteImpl stamps the building's
 * collected-at time inside a Modify scope. The Collect extension builds the action against the
 * proxy user and runs it through Execute.
 */
using System;

namespace President.Models
{
	/// <summary>
	/// Collects the coins a building has produced.
	/// </summary>
	[PresidentAction(ActionType.Building_collect)]
	[MultiPlayAction(false)]
	public class CollectAction : BuildingAction
	{
		[SerializableField("coin", "回収したコイン")]
		protected int m_coin;

		[SerializableField("collectedAt", "回収した時刻")]
		protected DateTime m_collectedAt;

		public CollectAction() : base() {}
		/// <summary>
		/// The coins are counted when the player collects, so a replay credits the same amount.
		/// </summary>
		public CollectAction(UserModel user, BuildingModel building)
			: base(building)
		{
			m_coin = building.GetCollectableCoins(user);
			// Stored so that ExecuteImpl sets the collected-at time captured at construction, not
			// the time of execution.
			m_collectedAt = time;
		}

		public int coin
		{
			get { return m_coin; }
		}

		protected override bool DontManipulateVersionInTeam()
		{
			return true;
		}

		public override bool IsCollectingAction()
		{
			return true;
		}

		public override bool PrepareImpl(UserModel user)
		{
			// Only a manageable user's coins change; the method returns true either way.
			if(IsManageable(user))
				user.coin += m_coin;
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			using(user.buildings.Modify(building, true))
			{
				building.SetCollectedAt(m_collectedAt);
			}
			// The user is marked dirty after the Modify scope has closed.
			user.SetDirty();
			return true;
		}
	}

	internal static class CollectActionExtensions
	{
		public static CollectAction Collect(this IHasUserExecutor user, BuildingModel model)
		{
			return user.Execute(new CollectAction(user.GetProxyUser(), model));
		}
	}
}
