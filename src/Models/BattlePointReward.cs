/*
 * Battle-point reward. Apply credits value through GetFee as the third amount of a PriceModel
 * whose first two amounts are zero. GetShotPrice returns that same price.
 */
namespace President.Models
{
	[SubClass(RewardType.POINT)]
	public class BattlePointReward : Reward
	{
		public override RewardType type { get { return RewardType.POINT; } }

		public override void Apply(UserModel user)
		{
			user.GetFee(new PriceModel(0, 0, value));
		}

		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Bp01_A_001");
		}

		public override string GetRewardName()
		{
			return GameString.GetString(Message.Common_msg.BATTLE_POINT);
		}

		protected override PriceModel GetShotPrice()
		{
			return new PriceModel(0, 0, value);
		}
	}
}
