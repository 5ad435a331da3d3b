/*
 * Maps grid layers to their effect layers and to z depths; any layer without an effect counterpart
 * maps to itself.
 */
using UnityEngine;

namespace President.Grid
{
	internal static class GridLayerExtensions
	{
		public static GridLayer ToEffectLayer(this GridLayer layer)
		{
			if (layer == GridLayer.BG) {
				return GridLayer.BG_EFFECT;
			} else if (layer == GridLayer.GROUND) {
				return GridLayer.GROUND_EFFECT;
			} else if (layer == GridLayer.BUILDING) {
				return GridLayer.BUILDING_EFFECT;
			}

			return layer;
		}

		public static float ToDepthValue(this GridLayer layer)
		{
			// Each step of the layer's enum value adds 3000 units; a value of 2 gives 6000.
			return (int)layer * 3000;
		}

		public static Vector3 ToVector(this GridLayer layer)
		{
			return new Vector3(0, 0, ToDepthValue(layer));
		}
	}
}
