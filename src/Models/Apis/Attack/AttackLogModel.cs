using System;
using System.Collections.Generic;

namespace President.Models.Apis.Attack
{
	/// <summary>
	/// One attack on the player's city: who attacked, what was taken, and the id of its recording.
	/// </summary>
	public class AttackLogModel
	{
		[SerializableField("userAttackId")]
		protected int m_userAttackId;

		[SerializableField("user")]
		protected UserRelationshipModel m_user;

		[SerializableField("coin"), Optional]
		protected XorInt m_coin;

		[SerializableField("developPoint"), Optional]
		protected XorInt m_developPoint;

		[SerializableField("items"), Optional]
		protected List<Reward> m_items = new List<Reward>();

		[SerializableField("attackTime")]
		protected DateTime m_attackTime;

		public int userAttackId { get { return m_userAttackId; } }
		public UserRelationshipModel user { get { return m_user; } }

		/// <summary>
		/// Coin the attacker took.
		/// </summary>
		public int coin { get { return m_coin; } }

		/// <summary>
		/// Development points the attack gained (or cost) the city.
		/// </summary>
		public int developPoint { get { return m_developPoint; } }

		/// <summary>
		/// What the attacker took besides coin.
		/// </summary>
		public List<Reward> items { get { return m_items; } }

		public DateTime attackTime { get { return m_attackTime; } }

		/// <summary>
		/// A made-up entry for testing screens.
		/// </summary>
		public static AttackLogModel CreateDummy()
		{
			var log = new AttackLogModel();
			log.m_user = UserRelationshipModel.CreateDummy();
			log.m_coin = 1000;
			log.m_developPoint = 10;
			log.m_attackTime = TimeProvider.time;
			return log;
		}
	}
}
