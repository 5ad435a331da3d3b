/*
 * Gold reward. Apply credits value as the second amount of a PriceModel through GetFee, and
 * GetShotPrice returns that same price.
 */
namespace President.Models
{
	[SubClass(RewardType.GOLD)]
	public class GoldReward : Reward
	{
		public override RewardType type { get { return RewardType.GOLD; } }

		public override void Apply(UserModel user)
		{
			user.GetFee(new PriceModel(0, value, 0));
		}

		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Cash01_A_001");
		}

		public override string GetRewardName()
		{
			return GameString.GetString(Message.Common_msg.GOLD);
		}

		protected override PriceModel GetShotPrice()
		{
			return new PriceModel(0, value, 0);
		}
	}
}
