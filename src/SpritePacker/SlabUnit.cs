using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.SpritePacker
{
	/// <summary>
	/// A column of an atlas, from x = from to x = to, handed out in vertical pieces (Slab). Freed
	/// pieces join their free neighbours again.
	/// </summary>
	public class SlabUnit
	{
		private readonly List<Slab> m_free = new List<Slab>();

		public SlabUnit(SlabAtlas parent, int from, int to, int height)
		{
			this.parent = parent;
			this.from = from;
			this.to = to;
			m_free.Add(new Slab(this, 0, height - 1));
		}

		public SlabAtlas parent { get; private set; }

		/// <summary>x range of the column in the atlas.</summary>
		public int from { get; private set; }
		public int to { get; private set; }

		public Material material { get { return parent.material; } }

		/// <summary>Takes a piece of the given height from the lowest free space that holds it.</summary>
		public Slab CreateSlab(int height)
		{
			var free = m_free.Where(x => x.size >= height).OrderBy(x => x.from).FirstOrDefault();
			if (free == null) return null;
			m_free.Remove(free);
			if (free.size == height) return free;

			var pieces = free.Devide(height);
			m_free.Add(pieces.second);
			return pieces.first;
		}

		public void ReleaseSlab(Slab slab)
		{
			var merged = slab;
			var below = m_free.FirstOrDefault(x => x.to + 1 == merged.from);
			if (below != null)
			{
				m_free.Remove(below);
				merged = new Slab(this, below.from, merged.to);
			}
			var above = m_free.FirstOrDefault(x => x.from == merged.to + 1);
			if (above != null)
			{
				m_free.Remove(above);
				merged = new Slab(this, merged.from, above.to);
			}
			m_free.Add(merged);
		}
	}
}
