using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// A rectangle of grid cells: x from minX up to but not including maxX, y likewise. It is read
	/// from and written as [minX, minY, maxX, maxY].
	/// </summary>
	public class RectArea : IArea, IObjDeserializable, IObjSerializable
	{
		int m_minX;
		int m_minY;
		int m_maxX;
		int m_maxY;

		/// <summary>
		/// A rectangle with no cells.
		/// </summary>
		public static RectArea Empty
		{
			get { return new RectArea(); }
		}

		public RectArea()
		{
		}

		/// <summary>
		/// size.x cells wide and size.y cells high, starting at pos.
		/// </summary>
		public RectArea(Vector2 pos, Vector2 size)
		{
			m_minX = (int)pos.x;
			m_minY = (int)pos.y;
			m_maxX = m_minX + (int)size.x;
			m_maxY = m_minY + (int)size.y;
		}

		public static RectArea FromMinMax(int minX, int minY, int maxX, int maxY)
		{
			var area = new RectArea();
			area.m_minX = minX;
			area.m_minY = minY;
			area.m_maxX = Math.Max(minX, maxX);
			area.m_maxY = Math.Max(minY, maxY);
			return area;
		}

		/// <summary>
		/// The smallest rectangle holding every non-empty one of the areas; Empty when there is none.
		/// </summary>
		public static RectArea Combine(IEnumerable<RectArea> areas)
		{
			RectArea result = null;
			foreach (var area in areas)
			{
				if (area == null || area.isEmpty) continue;
				if (result == null)
				{
					result = FromMinMax(area.m_minX, area.m_minY, area.m_maxX, area.m_maxY);
				}
				else
				{
					result = FromMinMax(Math.Min(result.m_minX, area.m_minX), Math.Min(result.m_minY, area.m_minY),
						Math.Max(result.m_maxX, area.m_maxX), Math.Max(result.m_maxY, area.m_maxY));
				}
			}
			return result ?? Empty;
		}

		/// <summary>
		/// A rectangle of the given size at a random place inside within that collides with none of
		/// the excluded areas; Empty when no such place exists.
		/// </summary>
		public static RectArea GetRandomArea(Vector2 size, RectArea within, IEnumerable<RectArea> excluded)
		{
			var exclusions = excluded == null ? new List<RectArea>() : excluded.Where(x => x != null).ToList();
			var candidates = new List<RectArea>();
			for (int x = within.m_minX; x + (int)size.x <= within.m_maxX; x++)
			{
				for (int y = within.m_minY; y + (int)size.y <= within.m_maxY; y++)
				{
					var area = new RectArea(new Vector2(x, y), size);
					if (!exclusions.Any(e => e.IsCollided(area)))
					{
						candidates.Add(area);
					}
				}
			}
			if (candidates.Count == 0)
			{
				return Empty;
			}
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}

		/// <summary>
		/// The first column and row; maxX and maxY are one past the last.
		/// </summary>
		public int x { get { return m_minX; } }
		public int y { get { return m_minY; } }
		public int minX { get { return m_minX; } }
		public int minY { get { return m_minY; } }
		public int maxX { get { return m_maxX; } }
		public int maxY { get { return m_maxY; } }

		public int width
		{
			get { return m_maxX - m_minX; }
		}

		public int height
		{
			get { return m_maxY - m_minY; }
		}

		public int Count
		{
			get { return width * height; }
		}

		bool isEmpty
		{
			get { return width <= 0 || height <= 0; }
		}

		/// <summary>
		/// A rectangle is always one region.
		/// </summary>
		public bool connected
		{
			get { return true; }
		}

		public int[] ToMinMax()
		{
			return new int[] { m_minX, m_minY, m_maxX, m_maxY };
		}

		public bool Contains(Vector2 pos)
		{
			int x = Mathf.FloorToInt(pos.x);
			int y = Mathf.FloorToInt(pos.y);
			return m_minX <= x && x < m_maxX && m_minY <= y && y < m_maxY;
		}

		/// <summary>
		/// True when every cell of area lies in this one; an empty area is in every rectangle.
		/// </summary>
		public bool Contains(RectArea area)
		{
			if (area == null || area.isEmpty) return true;
			return m_minX <= area.m_minX && area.m_maxX <= m_maxX && m_minY <= area.m_minY && area.m_maxY <= m_maxY;
		}

		public bool IsSuperSetOf(RectArea area)
		{
			return Contains(area);
		}

		/// <summary>
		/// True when the two share at least one cell.
		/// </summary>
		public bool IsCollided(RectArea area)
		{
			if (area == null || isEmpty || area.isEmpty) return false;
			return m_minX < area.m_maxX && area.m_minX < m_maxX && m_minY < area.m_maxY && area.m_minY < m_maxY;
		}

		/// <summary>
		/// This rectangle grown by size cells on every side.
		/// </summary>
		public RectArea GetExpandedArea(int size)
		{
			return FromMinMax(m_minX - size, m_minY - size, m_maxX + size, m_maxY + size);
		}

		/// <summary>
		/// This rectangle grown by size rows or columns on the side the direction names: UL is toward
		/// smaller x, BR toward larger x, UR toward larger y and BL toward smaller y.
		/// </summary>
		public RectArea GetExpandedArea(Direction direction, int size = 1)
		{
			switch (direction)
			{
			case Direction.UL:
				return FromMinMax(m_minX - size, m_minY, m_maxX, m_maxY);
			case Direction.BR:
				return FromMinMax(m_minX, m_minY, m_maxX + size, m_maxY);
			case Direction.UR:
				return FromMinMax(m_minX, m_minY, m_maxX, m_maxY + size);
			default:
				return FromMinMax(m_minX, m_minY - size, m_maxX, m_maxY);
			}
		}

		/// <summary>
		/// The part of this rectangle that is not in area, as a rectangle: where the remainder is not
		/// rectangular, the smallest rectangle holding it.
		/// </summary>
		public RectArea Sub(RectArea area)
		{
			if (area == null || !IsCollided(area))
			{
				return FromMinMax(m_minX, m_minY, m_maxX, m_maxY);
			}
			var remaining = this.Where(cell => !area.Contains(cell)).ToList();
			if (remaining.Count == 0)
			{
				return Empty;
			}
			return FromMinMax((int)remaining.Min(c => c.x), (int)remaining.Min(c => c.y),
				(int)remaining.Max(c => c.x) + 1, (int)remaining.Max(c => c.y) + 1);
		}

		public IEnumerator<Vector2> GetEnumerator()
		{
			for (int x = m_minX; x < m_maxX; x++)
			{
				for (int y = m_minY; y < m_maxY; y++)
				{
					yield return new Vector2(x, y);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override bool Equals(object obj)
		{
			var other = obj as RectArea;
			if (other == null) return false;
			if (isEmpty && other.isEmpty) return true;
			return m_minX == other.m_minX && m_minY == other.m_minY && m_maxX == other.m_maxX && m_maxY == other.m_maxY;
		}

		public override int GetHashCode()
		{
			if (isEmpty) return 0;
			return ((m_minX * 397 ^ m_minY) * 397 ^ m_maxX) * 397 ^ m_maxY;
		}

		public override string ToString()
		{
			return string.Format("[{0},{1})-[{2},{3})", m_minX, m_minY, m_maxX, m_maxY);
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
		{
			var values = new int[4];
			for (int i = 0; i < 4; i++)
			{
				o.Push(i);
				values[i] = o.intValue;
				o.Pop();
			}
			m_minX = values[0];
			m_minY = values[1];
			m_maxX = Math.Max(values[0], values[2]);
			m_maxY = Math.Max(values[1], values[3]);
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return new List<object> { m_minX, m_minY, m_maxX, m_maxY };
		}
	}
}
