using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.SpritePacker
{
	/// <summary>One atlas texture of the packer, split into columns (SlabUnit) of strip width.</summary>
	public class SlabAtlas
	{
		private readonly List<SlabUnit> m_units = new List<SlabUnit>();

		public SlabAtlas(SlabPacker parent, int size, int slabWidth)
		{
			this.parent = parent;
			texture = new RenderTexture(size, size, 0);
			material = new Material(Shader.Find("President/GridSprite"));
			material.mainTexture = texture;
			for (var x = 0; x + slabWidth <= size; x += slabWidth)
			{
				m_units.Add(new SlabUnit(this, x, x + slabWidth, size));
			}
		}

		public SlabPacker parent { get; private set; }

		public RenderTexture texture { get; private set; }

		public Material material { get; private set; }

		/// <summary>A free strip of the given height in one of the columns, or null when none fits.</summary>
		public Slab CreateSlab(int height)
		{
			return m_units.Select(x => x.CreateSlab(height)).FirstOrDefault(x => x != null);
		}
	}
}
