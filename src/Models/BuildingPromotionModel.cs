/*
 * Abstract base for a building's running promotion; the string "type" picks NONE, PROMOTION or
 * LEVEL_UP as the subclass. It stores only the start time. Subclasses derive the people, wall
 * height, timing, resource cost, footprint, target parameter and material buildings from a
 * building parameter or from their own data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[SuperClass(typeof(BuildingPromotionModel.Type), "type", SuperClassAttribute.Type.STRING)]
    public abstract class BuildingPromotionModel
    {
		/// <summary>
		/// These values are the serialized "type" tags that select the subclass.
		/// </summary>
		public enum Type {
			NONE                    = 0,
            PROMOTION               = 1,
            LEVEL_UP                = 2,
		}

		[SerializableField("startedAt", "昇格開始時刻")]
		protected DateTime m_startedAt;

		public BuildingPromotionModel() {}
		public BuildingPromotionModel(DateTime startedAt) {
			m_startedAt   = startedAt;
		}

		public DateTime startedAt {
			get { return m_startedAt; }
			set { m_startedAt = value; }
		}

		public TimeSpan elapsedTime {
			// Measured against TimeProvider.time, so it is negative if startedAt lies in the
			// future.
			get { return TimeProvider.time - startedAt; }
		}

		/// <summary>
		/// Default kind; NormalBuildingPromotionModel overrides it to return its def's type
		/// instead.
		/// </summary>
		public virtual BuildingPromotionType GetPromotionType()
		{
			return BuildingPromotionType.PROMOTION;
		}

        public abstract int PromoteBuildingsPeopleSum(IHasBuildingParameter param);
		public abstract int GetPeopleSupply(IHasBuildingParameter param);
		public abstract int GetWallHeight(IHasBuildingParameter param);
		public abstract TimeSpan GetNeedTime(IHasBuildingParameter param);
		public abstract TimeSpan GetRemainingTime(IHasBuildingParameter param);
		public abstract Vector2 GetCombinedShape(IHasBuildingParameter param);
		public abstract BuildingParameterDef GetNextBuilding(IHasBuildingParameter param);
		public abstract int GetNeedWater(IHasBuildingParameter param);
		public abstract int GetNeedElectricity(IHasBuildingParameter param);
		public abstract IEnumerable<BuildingModel> GetMaterials(CollectionManager<BuildingModel> buildings);
        public abstract IEnumerable<CollectionManager<BuildingModel>.Ref> materials { get; }
    }
}
