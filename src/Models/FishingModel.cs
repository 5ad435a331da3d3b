using System;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A fishing under way at a kind of building: which fishing, and since when. It is done
	/// fishingTime after it started.
	/// </summary>
	public class FishingModel
	{
		[SerializableField("buildingId")]
		protected Def<BuildingDef>.Ref m_building;

		[SerializableField("fishingId")]
		protected Def<FishingDef>.Ref m_fishing;

		[SerializableField("startedAt")]
		protected DateTime m_startedAt;

		public FishingModel()
		{
		}

		public FishingModel(BuildingModel building, FishingDef fishing, DateTime startedAt)
		{
			m_building = building.def.Reference;
			m_fishing = fishing.Reference;
			m_startedAt = startedAt;
		}

		public BuildingDef building
		{
			get { return m_building.Value; }
		}

		public FishingDef fishing
		{
			get { return m_fishing.Value; }
		}

		public DateTime startedAt
		{
			get { return m_startedAt; }
		}

		public DateTime endFishingAt
		{
			get { return m_startedAt + (TimeSpan)fishing.fishingTime; }
		}

		/// <summary>
		/// The time fished so far, at most the whole fishing time.
		/// </summary>
		public TimeSpan progressFishing
		{
			get
			{
				var elapsed = TimeProvider.time - m_startedAt;
				if (elapsed < TimeSpan.Zero) return TimeSpan.Zero;
				TimeSpan total = fishing.fishingTime;
				return elapsed > total ? total : elapsed;
			}
		}

		public TimeSpan remainingFishing
		{
			get
			{
				var remaining = endFishingAt - TimeProvider.time;
				return remaining < TimeSpan.Zero ? TimeSpan.Zero : remaining;
			}
		}

		/// <summary>
		/// The fishing is done at the given time.
		/// </summary>
		public void Boost(DateTime time)
		{
			m_startedAt = time - (TimeSpan)fishing.fishingTime;
		}
	}
}
