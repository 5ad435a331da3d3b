/*
 * Describes one building that a promotion needs, placed at an offset from the building that
 * triggers it, and tests whether a given placed building fills that slot.
 */
using UnityEngine;

namespace President.Models.Defs
{
	public class BuildingPromotionConditionModel : IHasBuildingParameter
	{
		[SerializableField("buildingParamId", "建物")]
		Def<BuildingParameterDef>.Ref m_buildingParam;
		[SerializableField("offsetX", "合成を発動する建物から見たオフセット")]
		XorInt m_offsetX;
		[SerializableField("offsetY", "合成を発動する建物から見たオフセット")]
		XorInt m_offsetY;
				
		BuildingParameterDef IHasBuildingParameter.buildingParam {
			get { return building; }
		}
		public BuildingParameterDef building {
			get { return m_buildingParam.Value; }
		}
		public Vector2 pos {
			get { return new Vector2(m_offsetX, m_offsetY); }
		}

		/// <summary>
		/// Matches only a completed, unlocked building of the same parameter def that is not
		/// already marked for promotion or removal.
		/// </summary>
		public bool IsValid(BuildingModel building)
		{
			return
				building.buildingParam == this.building &&
				!building.IsLocked() &&
				building.completed &&
				!building.toBePromotedOrRemoved
			;
		}
	}
}
