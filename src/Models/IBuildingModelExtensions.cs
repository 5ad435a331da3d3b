using UnityEngine;
using President.Grid;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Placement of a building on the grid: its footprint, its effect area and the layer it is
	/// drawn on.
	/// </summary>
	public static class IBuildingModelExtensions
	{
		public static Vector2 GetRotatedShape(this IBuildingModel building)
		{
			return building.GetShape(building.rotation);
		}

		/// <summary>
		/// The cells the building stands on.
		/// </summary>
		public static RectArea GetArea(this IBuildingModel building)
		{
			return new RectArea(building.pos, building.GetRotatedShape());
		}

		/// <summary>
		/// The footprint widened by the effect range on every side.
		/// </summary>
		public static RectArea GetEffectArea(this IBuildingModel building)
		{
			var range = building.effectRange;
			return new RectArea(building.pos - range, building.GetRotatedShape() + range * 2f);
		}

		/// <summary>
		/// Roads, bridges and waterways lie on the ground; everything else stands on it.
		/// </summary>
		public static GridLayer GetLayer(this IBuildingModel building)
		{
			return building.def.isKindOfRoad ? GridLayer.GROUND : GridLayer.BUILDING;
		}

		/// <summary>
		/// Buildings sort by their grid position alone.
		/// </summary>
		public static float GetZOffset(this IBuildingModel building)
		{
			return 0f;
		}

		/// <summary>
		/// The footprint cell nearest the viewer: largest x, smallest y.
		/// </summary>
		public static Vector2 GetForeFrontPos(this IBuildingModel building)
		{
			var shape = building.GetRotatedShape();
			return new Vector2(building.pos.x + shape.x - 1f, building.pos.y);
		}

		public static bool CanProduceItem(this IBuildingModel building)
		{
			return building.HasProductItem() || building.HasGenerateItem();
		}
	}
}
