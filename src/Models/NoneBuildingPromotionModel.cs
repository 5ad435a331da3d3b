/*
 * Stands for "no promotion in progress". Every query returns a neutral value: zero counts and
 * times, a zero shape, no next building and no materials. The building parameter passed in is
 * never read, so any caller can query it without checking the promotion type first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[SubClass( BuildingPromotionModel.Type.NONE )]
    public class NoneBuildingPromotionModel : BuildingPromotionModel
    {
        public NoneBuildingPromotionModel() : base() { }

        public override int PromoteBuildingsPeopleSum( IHasBuildingParameter param )
        {
            return 0;
        }
		public override int GetPeopleSupply( IHasBuildingParameter param )
		{
			return 0;
		}
		public override int GetWallHeight( IHasBuildingParameter param )
		{
			return 0;
		}
		public override TimeSpan GetNeedTime( IHasBuildingParameter param )
		{
			return TimeSpan.Zero;
		}
		public override TimeSpan GetRemainingTime( IHasBuildingParameter param )
		{
			return TimeSpan.Zero;
		}
		public override Vector2 GetCombinedShape( IHasBuildingParameter param )
		{
			return Vector2.zero;
		}
		public override BuildingParameterDef GetNextBuilding( IHasBuildingParameter param )
		{
			// Returns null, unlike the other subclasses, so callers that use the target parameter
			// must handle its absence.
			return null;
		}
		public override int GetNeedWater( IHasBuildingParameter param )
		{
			return 0;
		}
		public override int GetNeedElectricity( IHasBuildingParameter param )
		{
			return 0;
		}
		public override IEnumerable<BuildingModel> GetMaterials(CollectionManager<BuildingModel> buildings) {
            // An empty sequence, the same result as the materials property gives.
            yield break;
        }
        public override IEnumerable<CollectionManager<BuildingModel>.Ref> materials { get { return Enumerable.Empty<CollectionManager<BuildingModel>.Ref>(); } }
    }
}
