/*
 * Reward of value buildings of the parameter whose id is m_id; Apply adds them to the user's
 * storage and marks the user dirty. The icon and name come from the parameter's building and fall
 * back to null and empty when the id resolves to nothing.
 */
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Buildings of one parameter, put into the user's storage.
	/// </summary>
	[SubClass(RewardType.BUILDING)]
	public class BuildingReward : Reward
	{
		public override RewardType type { get { return RewardType.BUILDING; } }

		public BuildingParameterDef building
		{
			get { return Def<BuildingParameterDef>.SafeGet(m_id); }
		}

		public override void Apply(UserModel user)
		{
			user.storageBuildings.Add(building, value);
			user.SetDirty();
		}

		public override SpriteRepresentation GetIcon()
		{
			return building != null ? building.building.icon : null;
		}

		public override string GetRewardName()
		{
			return building != null ? building.building.name : string.Empty;
		}
	}
}
