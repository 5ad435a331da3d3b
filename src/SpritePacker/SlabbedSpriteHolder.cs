using System.Collections.Generic;

namespace President.SpritePacker
{
	/// <summary>
	/// A building sprite packed into atlas strips, one per mesh segment. It is shared and counts
	/// its users; the strips are freed when the last one releases it.
	/// </summary>
	public class SlabbedSpriteHolder
	{
		private readonly List<Slab> m_slabs = new List<Slab>();
		private int m_references = 1;

		public SlabbedSpriteHolder(AssetLocation location)
		{
			this.location = location;
		}

		public AssetLocation location { get; private set; }

		public IList<Slab> slabs { get { return m_slabs; } }

		public bool isReleased { get { return m_references <= 0; } }

		public void Add(Slab slab)
		{
			if (slab == null) return;
			slab.Acquire(this);
			m_slabs.Add(slab);
		}

		public void Acquire()
		{
			++m_references;
		}

		public void Release()
		{
			if (m_references <= 0) return;
			if (--m_references > 0) return;
			foreach (var slab in m_slabs)
			{
				slab.Release();
			}
			m_slabs.Clear();
		}
	}
}
