/*
 * Describes one surprise event of type BALLOON or COIN: its position, count limit and progress,
 * timing, default and bonus rewards, mission and file name. OnAction records progress, Complete
 * marks the event finished with an expiry and rewards, and Open marks it opened. Both flags are
 * plain properties rather than serialized fields, and no code here clears them.
 */
namespace President.Models
{
	using System;
	using System.Collections.Generic;

	public class SurpriseModel : ModelBase
	{
		public enum Type
		{
			BALLOON ,
			COIN ,
		}

		[Serializable]
		public class BonusReward
		{
			[SerializableField( "count" )]
			private XorInt m_count;
			public int count { get { return m_count; } }

			[SerializableField( "reward" )]
			private Reward m_reward;
			public Reward reward { get { return m_reward; } }
		}

		[SerializableField( "id" )]
		private XorInt m_id;
		public int id { get { return m_id; } }

		[SerializableField( "position" )]
		private XorInt m_position;
		public int position { get { return m_position; } }

		[SerializableField( "type" )]
		private Type m_type;
		public Type type { get { return m_type; } }

		[SerializableField( "maxCount" )]
		private XorInt m_maxCount;
		public int maxCount { get { return m_maxCount; } }

		[SerializableField( "totalCount" )]
		private XorInt m_totalCount;
		public int totalCount { get { return m_totalCount; } }
		
		/// <summary>
		/// Recomputed on each read as maxCount minus totalCount, so a maxCount of 10 and a
		/// totalCount of 3 give 7.
		/// </summary>
		public XorInt remainingCount { get { return m_maxCount - m_totalCount; } }

		[SerializableField( "startAt" )]
		private DateTime m_startAt;
		public DateTime startAt { get { return m_startAt; } }

		[SerializableField( "duration" )]
		private XorInt m_duration;
		public int duration { get { return m_duration; } }

		[SerializableField( "defaultReward" )]
		private Reward m_defaultReward;
		public Reward defaultReward { get { return m_defaultReward; } }

		[SerializableField( "bonusRewards" )]
		private List<BonusReward> m_bonusRewards;
		public List<BonusReward> bonusRewards { get { return m_bonusRewards; } }

		[SerializableField( "mission" )]
		private Defs.MissionDef m_mission;
		public Defs.MissionDef mission { get { return m_mission; } }

		[SerializableField( "fileName" )]
		private string m_fileName;
		public string fileName { get { return m_fileName; } }

		public bool isCompleted { get; private set; }

		/// <summary>
		/// Complete overwrites both this field and rewards.
		/// </summary>
		[SerializableField( "expire" )]
		[Optional]
		private DateTime m_expire;
		public DateTime expire { get { return m_expire; } }

		[SerializableField( "rewards" )]
		[Optional]
		private Reward[] m_rewards;
		public Reward[] rewards { get { return m_rewards; } }

		public bool isOpened { get; private set; }

		/// <summary>
		/// Replaces totalCount with the given value rather than adding to it.
		/// </summary>
		public void OnAction( int totalCount )
		{
			m_totalCount = totalCount;
		}

		public void Complete( DateTime expire , Reward[] rewards )
		{
			isCompleted = true;
			m_expire = expire;
			m_rewards = rewards;
		}

		public void Open()
		{
			isOpened = true;
		}
	}
}
