/*
 * Coin reward that credits value as the first amount of a PriceModel through GetFee. It also
 * carries a list of target buildings that callers can set and count.
 */
using System.Collections.Generic;

namespace President.Models
{
	[SubClass(RewardType.COIN)]
	public class CoinReward : Reward
	{
		List<BuildingModel> m_targetBuildings = new List<BuildingModel>();

		public override RewardType type { get { return RewardType.COIN; } }

		/// <summary>
		/// The buildings the coins are collected from, when a skill collects them.
		/// </summary>
		public List<BuildingModel> TargetBuildings
		{
			get { return m_targetBuildings; }
			// A null assignment is replaced with an empty list, so TargetCount and readers never
			// see null.
			set { m_targetBuildings = value ?? new List<BuildingModel>(); }
		}

		public int TargetCount
		{
			get { return m_targetBuildings.Count; }
		}

		public override void Apply(UserModel user)
		{
			user.GetFee(new PriceModel(value, 0, 0));
		}

		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
		}

		public override string GetRewardName()
		{
			return GameString.GetString(Message.Common_msg.COIN);
		}

		protected override PriceModel GetShotPrice()
		{
			return new PriceModel(value, 0, 0);
		}
	}
}
