/*
 * Handles a promotion that combines several existing buildings into a new one described by a
 * BuildingPromotionDef. It stores the def reference, references to the material buildings and a
 * flag for whether to rotate the finished building. Timing and the target come from the def.
 * Water, electricity and people are summed over the def's combined entries. The building parameter
 * argument is ignored by every override, so results depend only on this object's data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[SubClass( BuildingPromotionModel.Type.PROMOTION )]
    public class NormalBuildingPromotionModel : BuildingPromotionModel
    {
		[SerializableField("promotionId", "昇格中に使用しているDef")]
		protected Def<BuildingPromotionDef>.Ref m_promotionDef;

		[SerializableField("rotation", "完成後に出来上がった建物に対してさらに回転をかける必要があるか")]
		protected bool m_rotation;

		[SerializableField("buildings")]
		protected List<CollectionManager<BuildingModel>.Ref> m_buildings;

        public NormalBuildingPromotionModel() : base() { }

		public NormalBuildingPromotionModel(BuildingPromotionDef promotionDef, DateTime startedAt, List<BuildingModel> materials, bool rotation ) : base(startedAt) {
			m_promotionDef = promotionDef.Reference;
			// Materials are stored as references, not as models, so GetMaterials must resolve them
			// against a collection later.
			m_buildings    = materials.Reference().ToList();
			m_rotation     = rotation;
		}

		public BuildingPromotionDef def      { get { return m_promotionDef.Value; } }
		public bool          rotation { get { return m_rotation; } }
		public List<CollectionManager<BuildingModel>.Ref> buildings { get { return m_buildings; } }

		public override BuildingPromotionType GetPromotionType()
		{
			// The promotion kind comes from the def, not the fixed PROMOTION default in the base
			// class.
			return def.type;
		}
		public override int GetWallHeight( IHasBuildingParameter param )
		{
			return def.toParam.height;
		}
		public override TimeSpan GetNeedTime( IHasBuildingParameter param )
		{
			return def.needTime;
		}
		public override TimeSpan GetRemainingTime( IHasBuildingParameter param )
		{
			// Example: needTime 30 minutes, started 12 minutes ago, so 18 minutes remain. The
			// result is negative once overdue.
			return def.needTime - (TimeProvider.time - startedAt);
		}
		public override int GetNeedWater( IHasBuildingParameter param )
		{
			// Sums over the def's combined entries: two entries needing 3 and 5 water give 8. The
			// same pattern drives the electricity and people totals below.
			return def.combines.Select( x => x.building.GetNeedWater() ).Sum();
		}
		public override int GetNeedElectricity( IHasBuildingParameter param )
		{
			return def.combines.Select( x => x.building.GetNeedElectricity() ).Sum();
		}
        public override int PromoteBuildingsPeopleSum( IHasBuildingParameter param )
        {
            return def.combines.Select( x => x.GetPeopleCapacity() ).Sum();
        }
		public override int GetPeopleSupply( IHasBuildingParameter param )
		{
			return def.combines.Select( x => x.GetPeople() ).Sum();
		}
		public override Vector2 GetCombinedShape( IHasBuildingParameter param )
		{
			// The target's shape, rotated when the stored rotation flag is set.
			return def.toParam.GetRotatedShape( rotation );
		}
		public override IEnumerable<BuildingModel> GetMaterials(CollectionManager<BuildingModel> buildings) {
			// Resolves the stored references against the given collection; the parameter shadows
			// the buildings property, hence the this qualifier.
			return this.buildings.Values( buildings );
        }
        public override IEnumerable<CollectionManager<BuildingModel>.Ref> materials { get { return buildings; } }
		public override BuildingParameterDef GetNextBuilding( IHasBuildingParameter param )
		{
			return def.toParam;
        }
    }
}
