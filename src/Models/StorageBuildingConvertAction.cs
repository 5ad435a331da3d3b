/*
 * Conversion of stored buildings. The constructor copies the parameter, count and rewards.
 * ExecuteImpl removes count buildings from storage, grants the rewards to a manageable user,
 * reports the deletion to each deck tracker and marks the user dirty.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Breaks stored buildings down into the rewards of their conversion.
	/// </summary>
	[PresidentAction(ActionType.StorageBuilding_convert)]
	[MultiPlayAction(false)]
	public class StorageBuildingConvertAction : PresidentAction
	{
		[SerializableField("buildingParameterId", "分解する建物")]
		protected Def<BuildingParameterDef>.Ref m_param;
		[SerializableField("count")]
		protected int m_count;
		[SerializableField("rewards", "分解で得たもの")]
		protected List<Reward> m_rewards = new List<Reward>();

		public StorageBuildingConvertAction()
		{
		}

		public StorageBuildingConvertAction(StorageBuildingModel building, int count, List<Reward> rewards)
		{
			m_param = building.def.Reference;
			m_count = count;
			// ToList takes a copy, so later edits to the caller's list do not change the recorded
			// rewards.
			m_rewards = rewards.ToList();
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var param = m_param.Value;
			user.storageBuildings.Remove(param, m_count);
			// Storage shrinks for every user; only the granting of rewards depends on
			// IsManageable.
			if(IsManageable(user))
				user.GetRewards(m_rewards);
			// The trackers receive the same parameter and count that were removed from storage.
			ManipulateDeck(() => {
				foreach(var tracker in currentSession.trackers) {
					tracker.DeleteFromStorage(param, m_count);
				}
			});
			user.SetDirty();
			return true;
		}
	}

	internal static class StorageBuildingConvertActionExtensions
	{
		public static StorageBuildingConvertAction Convert(this IHasUserExecutor user, StorageBuildingModel building, int count, List<Reward> rewards)
		{
			return user.Execute(new StorageBuildingConvertAction(building, count, rewards));
		}
	}
}
