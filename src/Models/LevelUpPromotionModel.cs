/*
 * Handles a promotion that only raises a building's level, so every answer comes from the
 * building's own parameter chain. Height, time, the target parameter and the remaining time come
 * from the next level. People figures come from the previous level, and water and electricity come
 * from the building itself. It has no material buildings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[SubClass( BuildingPromotionModel.Type.LEVEL_UP )]
    public class LevelUpPromotionModel : BuildingPromotionModel
    {
        public LevelUpPromotionModel() : base() { }

		public LevelUpPromotionModel(DateTime startedAt) : base(startedAt) { }

		public override int GetWallHeight( IHasBuildingParameter param )
		{
			return param.buildingParam.GetNext().height;
		}
		public override TimeSpan GetNeedTime( IHasBuildingParameter param )
		{
			return param.buildingParam.GetNext().GetNeedTime();
		}
		public override TimeSpan GetRemainingTime( IHasBuildingParameter param )
		{
            // Example: the next level needs 10 minutes and 4 have passed since startedAt, so 6
            // minutes remain. The result goes negative once the time is exceeded.
            return param.buildingParam.GetNext().GetNeedTime() - (TimeProvider.time - startedAt);
		}
		public override int GetNeedWater( IHasBuildingParameter param )
		{
			return param.GetNeedWater();
		}
		public override int GetNeedElectricity( IHasBuildingParameter param )
		{
			return param.GetNeedElectricity();
		}
        public override int PromoteBuildingsPeopleSum( IHasBuildingParameter param )
        {
            // Reads the previous level's capacity, not the current one.
            return param.buildingParam.GetPrev().GetPeopleCapacity();
        }
		public override int GetPeopleSupply( IHasBuildingParameter param )
		{
			return param.buildingParam.GetPrev().GetPeople();
		}
		public override Vector2 GetCombinedShape( IHasBuildingParameter param )
		{
			// Uses the building's unrotated raw shape; the rotation flag plays no part here.
			return param.GetRawShape();
		}
		public override IEnumerable<BuildingModel> GetMaterials(CollectionManager<BuildingModel> buildings) {
            // Level-up consumes no other buildings, so both material queries are empty.
            return Enumerable.Empty<BuildingModel>();
        }
        public override IEnumerable<CollectionManager<BuildingModel>.Ref> materials { get { return Enumerable.Empty<CollectionManager<BuildingModel>.Ref>(); } }
		public override BuildingParameterDef GetNextBuilding( IHasBuildingParameter param )
		{
			return param.buildingParam.GetNext();
        }
    }
}
