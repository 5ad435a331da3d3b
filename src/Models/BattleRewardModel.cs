namespace President.Models
{
	/// <summary>
	/// A reward of a battle: for the rank it is given at, in the order it is shown, with the bonus
	/// rate (100 is no bonus) applied to it.
	/// </summary>
	public class BattleRewardModel
	{
		[SerializableField("rank"), Optional]
		protected int m_rank;

		[SerializableField("order"), Optional]
		protected int m_order;

		[SerializableField("rate"), Optional]
		protected XorInt m_rate = 100;

		[SerializableField("reward")]
		protected Reward m_reward;

		public int rank { get { return m_rank; } }
		public int order { get { return m_order; } }
		public int rate { get { return m_rate; } }
		public Reward reward { get { return m_reward; } }

		/// <summary>
		/// What the bonus rate adds to the reward: 120 on a value of 50 adds 10.
		/// </summary>
		public int GetExtraValueOffset()
		{
			return m_reward.value * (m_rate - 100) / 100;
		}

		/// <summary>
		/// A made-up entry for testing screens.
		/// </summary>
		public static BattleRewardModel CreateDummy()
		{
			var model = new BattleRewardModel();
			model.m_rank = 1;
			model.m_rate = 120;
			var coin = new CoinReward();
			coin.value = 100;
			model.m_reward = coin;
			return model;
		}
	}
}
