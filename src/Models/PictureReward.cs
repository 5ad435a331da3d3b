namespace President.Models
{
	/// <summary>
	/// A picture for the user's picture book; the server keeps the book, so the client has nothing
	/// to add.
	/// </summary>
	[SubClass(RewardType.PICTURE)]
	public class PictureReward : Reward
	{
		public override RewardType type { get { return RewardType.PICTURE; } }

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
