/*
 * Development-point reward. Apply adds value directly to the user's developmentPoint instead of
 * going through GetFee. GetShotPrice reports the amount in the developPoint of an otherwise empty
 * price.
 */
namespace President.Models
{
	[SubClass(RewardType.DEVELOPMENT_POINT)]
	public class DevelopmentPointReward : Reward
	{
		public override RewardType type { get { return RewardType.DEVELOPMENT_POINT; } }

		public override void Apply(UserModel user)
		{
			user.developmentPoint += value;
		}

		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.Item("CB_UI_Icon_Product070_A_001");
		}

		/// <summary>
		/// The message table has no name for development points.
		/// </summary>
		public override string GetRewardName()
		{
			return string.Empty;
		}

		protected override PriceModel GetShotPrice()
		{
			// Starts from an empty price so that only developPoint carries the amount.
			var price = new PriceModel();
			price.developPoint = value;
			return price;
		}
	}
}
