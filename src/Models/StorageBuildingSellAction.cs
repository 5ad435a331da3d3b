/*
 * Sale of stored buildings. The constructor fixes the coin total and PrepareImpl credits it to a
 * manageable user. ExecuteImpl removes the buildings from storage and reports the deletion to each
 * deck tracker.
 */
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Sells stored buildings for their sale coins.
	/// </summary>
	[PresidentAction(ActionType.StorageBuilding_sell)]
	[MultiPlayAction(false)]
	public class StorageBuildingSellAction : PresidentAction
	{
		[SerializableField("buildingParameterId", "売却する建物")]
		protected Def<BuildingParameterDef>.Ref m_param;
		[SerializableField("count")]
		protected int m_count;
		[SerializableField("coin", "売却で得たコイン")]
		protected int m_coin;

		public StorageBuildingSellAction()
		{
		}

		/// <summary>
		/// Three stored buildings that sell for 50 each bring 150 coins.
		/// </summary>
		public StorageBuildingSellAction(StorageBuildingModel building, int count)
		{
			m_param = building.def.Reference;
			m_count = count;
			// The total is computed once, at construction, so the stored amount is what is
			// credited.
			m_coin = building.GetCoin() * count;
		}

		public override bool PrepareImpl(UserModel user)
		{
			// Coins are credited here, while storage changes in ExecuteImpl; the method returns
			// true either way.
			if(IsManageable(user))
				user.coin += m_coin;
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var param = m_param.Value;
			// Storage shrinks for every user, whether or not the user is manageable.
			user.storageBuildings.Remove(param, m_count);
			ManipulateDeck(() => {
				foreach(var tracker in currentSession.trackers) {
					tracker.DeleteFromStorage(param, m_count);
				}
			});
			user.SetDirty();
			return true;
		}
	}

	internal static class StorageBuildingSellActionExtensions
	{
		public static StorageBuildingSellAction Sell(this IHasUserExecutor user, StorageBuildingModel building, int count)
		{
			return user.Execute(new StorageBuildingSellAction(building, count));
		}
	}
}
