using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// A hunt for an animal hiding in the buildings of a city: each tap finds it and it moves on,
	/// a reward per tap, until it has been tapped maxCount times and the hunt is complete. Friends
	/// can be asked to help while it is open.
	/// </summary>
	public class HuntingModel
	{
		[SerializableField("id")]
		protected XorInt m_id;

		[SerializableField("ownerId"), Optional]
		protected Users.Ref m_owner;

		[SerializableField("buildingHash"), Optional]
		protected string m_buildingHash;

		[SerializableField("maxCount")]
		protected XorInt m_maxCount;

		[SerializableField("currentCount"), Optional]
		protected XorInt m_currentCount;

		[SerializableField("rewards"), Optional]
		protected List<Reward> m_rewards = new List<Reward>();

		[SerializableField("completeRewards"), Optional]
		protected List<Reward> m_completeRewards = new List<Reward>();

		[SerializableField("characterImage"), Optional]
		protected string m_characterImage;

		[SerializableField("completeTitle"), Optional]
		protected string m_completeTitleAsset;

		[SerializableField("isOpen"), Optional]
		protected bool m_isOpen;

		[SerializableField("expiredAt"), Optional]
		protected DateTime m_expiredAt = DateTimeUtil.Never;

		public int id
		{
			get { return m_id; }
		}

		/// <summary>
		/// The user whose city the hunt is in.
		/// </summary>
		public Users.Ref owner
		{
			get { return m_owner; }
		}

		/// <summary>
		/// The building the animal hides in.
		/// </summary>
		public BuildingModel building
		{
			get { return Session.current != null ? Session.current.buildings.GetByHash(m_buildingHash) : null; }
		}

		public int maxCount
		{
			get { return m_maxCount; }
		}

		public int currentCount
		{
			get { return m_currentCount; }
		}

		/// <summary>
		/// The reward of each tap, in order.
		/// </summary>
		public List<Reward> rewards
		{
			get { return m_rewards; }
		}

		/// <summary>
		/// The rewards of completing the hunt.
		/// </summary>
		public List<Reward> completeReward
		{
			get { return m_completeRewards; }
		}

		public string characterImage
		{
			get { return m_characterImage; }
		}

		public string completeTitleAsset
		{
			get { return m_completeTitleAsset; }
		}

		/// <summary>
		/// Friends have been asked to help.
		/// </summary>
		public bool isOpen
		{
			get { return m_isOpen; }
		}

		public bool isExpired
		{
			get { return TimeProvider.time >= m_expiredAt; }
		}

		/// <summary>
		/// Still to be completed and not expired.
		/// </summary>
		public bool isActive
		{
			get { return m_currentCount < m_maxCount && !isExpired; }
		}

		public void OpenHelp()
		{
			m_isOpen = true;
		}

		public void SetCompleteRewards(List<Reward> rewards)
		{
			if (rewards != null)
			{
				m_completeRewards = rewards;
			}
		}

		public void SetCount(int count)
		{
			m_currentCount = Math.Min(count, (int)m_maxCount);
		}

		public void SetBuilding(BuildingModel building)
		{
			m_buildingHash = building != null ? building.hash : null;
		}

		/// <summary>
		/// A building the animal can run to from where it is: another finished building of the
		/// owner, chosen at random; null when there is none.
		/// </summary>
		public BuildingModel GetMovableBuilding(BuildingModel from)
		{
			var session = Session.current;
			if (session == null) return null;
			var candidates = session.buildings
				.Where(x => x != from && x.completed && !x.isRoad && !(x is BlankBuildingModel))
				.Where(x => m_owner == null || x.user == null || x.user.IsSameUser(m_owner))
				.ToList();
			if (candidates.Count == 0) return null;
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}
	}
}
