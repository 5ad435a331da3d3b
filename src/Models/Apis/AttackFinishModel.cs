using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// The result of an attack: its stars (0 to 3) and what it won.
	/// </summary>
	public class AttackFinishModel
	{
		public const int MAX_STARS = 3;

		[SerializableField("stars")]
		protected int m_stars;

		[SerializableField("coin"), Optional]
		protected XorInt m_coin;

		[SerializableField("developPoint"), Optional]
		protected XorInt m_developPoint;

		[SerializableField("rewards"), Optional]
		protected List<Reward> m_rewards = new List<Reward>();

		public int stars { get { return m_stars; } }

		/// <summary>
		/// Coin taken from the city.
		/// </summary>
		public int coin { get { return m_coin; } }

		public int developPoint { get { return m_developPoint; } }

		public List<Reward> rewards { get { return m_rewards; } }

		/// <summary>
		/// How many buildings the attack could reach; set on the client.
		/// </summary>
		public int attackableCount { get; set; }

		/// <summary>
		/// The result of the tutorial's attack, which is not sent: every star, and the scene's
		/// rewards.
		/// </summary>
		public static AttackFinishModel CreateTutorialReward(SceneDef scene, int attackableCount)
		{
			var model = new AttackFinishModel();
			model.m_stars = MAX_STARS;
			if (scene != null && scene.rewards != null)
			{
				model.m_rewards = new List<Reward>(scene.rewards);
			}
			model.attackableCount = attackableCount;
			return model;
		}
	}
}
