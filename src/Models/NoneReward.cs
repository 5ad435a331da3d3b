/*
 * Reward of type NONE. Apply changes nothing, and the reward has no icon and an empty name.
 */
namespace President.Models
{
	[SubClass(RewardType.NONE)]
	public class NoneReward : Reward
	{
		public override RewardType type { get { return RewardType.NONE; } }

		public override void Apply(UserModel user)
		{
		}

		public override SpriteRepresentation GetIcon()
		{
			return null;
		}

		public override string GetRewardName()
		{
			return string.Empty;
		}
	}
}
