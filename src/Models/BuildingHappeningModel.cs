using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A trouble in one building.
	/// </summary>
	[SubClass(HappeningTargetType.BUILDING)]
	public class BuildingHappeningModel : HappeningModel
	{
		[SerializableField("seed"), Optional]
		protected int m_seed;

		[SerializableField("buildingHash"), Optional]
		protected string m_buildingHash;

		public BuildingHappeningModel()
		{
		}

		public BuildingHappeningModel(HappeningParamDef param, DateTime startedAt, int seed, string buildingHash, int userHappeningId, List<Reward> rewards, FriendReward friendReward)
			: base(param, startedAt, userHappeningId, rewards, friendReward)
		{
			m_seed = seed;
			m_buildingHash = buildingHash;
		}

		/// <summary>
		/// Picks the trouble's random choices, so every client makes the same ones.
		/// </summary>
		public int seed
		{
			get { return m_seed; }
		}

		public string buildingHash
		{
			get { return m_buildingHash; }
		}

		public override BuildingModel building
		{
			get { return Session.current != null ? Session.current.buildings.GetByHash(m_buildingHash) : null; }
		}
	}
}
