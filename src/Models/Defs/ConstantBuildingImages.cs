using System.Collections.Generic;

namespace President.Models.Defs
{
	/// <summary>
	/// The pictures every building shares: the scaffold shown while it is built, the ruin shown
	/// while it is broken, and the waterway pieces.
	/// </summary>
	public class ConstantBuildingImages
	{
		/// <summary>
		/// The largest footprint side that has its own scaffold and ruin.
		/// </summary>
		const int MaxSide = 6;

		private readonly Dictionary<int, GraphicsResourceRepresentation> m_construction = new Dictionary<int, GraphicsResourceRepresentation>();
		private readonly Dictionary<int, GraphicsResourceRepresentation> m_broken = new Dictionary<int, GraphicsResourceRepresentation>();

		public ConstantBuildingImages()
		{
			for (int w = 1; w <= MaxSide; w++) {
				for (int h = 1; h <= MaxSide; h++) {
					m_construction[w * 10 + h] = new GraphicsResourceRepresentation(string.Format("CB_cs_Construct{0}x{1}_001", w, h));
					m_broken[w * 10 + h] = new GraphicsResourceRepresentation(string.Format("CB_br_Broken{0}x{1}_001", w, h));
				}
			}
		}

		/// <summary>
		/// Scaffolds keyed by width * 10 + depth.
		/// </summary>
		public Dictionary<int, GraphicsResourceRepresentation> ConstructionImages { get { return m_construction; } }

		public GraphicsResourceRepresentation GetStill(int key)
		{
			return Find(m_construction, key);
		}

		/// <summary>
		/// The ruin for a footprint given as { width, depth }.
		/// </summary>
		public GraphicsResourceRepresentation GetBroken(int[] shape)
		{
			return Find(m_broken, shape[0] * 10 + shape[1]);
		}

		/// <summary>
		/// The waterway piece for the sides that join other waterways, one bit each.
		/// </summary>
		public GraphicsResourceRepresentation GetWaterway(int connectivity)
		{
			return new GraphicsResourceRepresentation(string.Format("CB_rv_Waterway{0:D2}_001", connectivity));
		}

		/// <summary>
		/// A footprint larger than the table uses the largest picture.
		/// </summary>
		static GraphicsResourceRepresentation Find(Dictionary<int, GraphicsResourceRepresentation> table, int key)
		{
			GraphicsResourceRepresentation image;
			if (table.TryGetValue(key, out image)) {
				return image;
			}
			var w = System.Math.Min(MaxSide, System.Math.Max(1, key / 10));
			var h = System.Math.Min(MaxSide, System.Math.Max(1, key % 10));
			return table[w * 10 + h];
		}
	}
}
