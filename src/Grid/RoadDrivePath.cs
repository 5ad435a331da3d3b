using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// A point on a road where characters walk: one of the four lane corners of a road cell. From
	/// each corner the way goes on into the next road cell, or turns to another corner of the
	/// same cell at a dead end.
	/// </summary>
	public class RoadDrivePath : IMobPath
	{
		public enum RoadwayPoint
		{
			TOPLEFT,
			TOPRIGHT,
			BOTTOMLEFT,
			BOTTOMRIGHT,
		}

		/// <summary>Offsets of the corners from the cell's centre, in the order of RoadwayPoint.</summary>
		private static readonly Vector3[] RoadwayOffset =
		{
			new Vector3(0f, 2f),
			new Vector3(10f, -3f),
			new Vector3(-10f, -3f),
			new Vector3(0f, -8f),
		};

		/// <summary>Characters draw this far in front of the ground.</summary>
		private const float Depth = -50f;

		private Vector2 m_cell;
		private Vector3 m_offset;

		public RoadDrivePath(Vector3 worldPosition, RoadwayPoint point)
		{
			this.point = point;
			var grid = GridFacade.WorldToGrid(worldPosition);
			m_cell = new Vector2(Mathf.Round(grid.x), Mathf.Round(grid.y));
		}

		private RoadDrivePath(Vector2 cell, RoadwayPoint point, Vector3 offset)
		{
			m_cell = cell;
			this.point = point;
			m_offset = offset;
		}

		public RoadwayPoint point { get; private set; }

		public Vector2 cell { get { return m_cell; } }

		public void Initialize(Vector3 grid)
		{
			m_cell = new Vector2(Mathf.Round(grid.x), Mathf.Round(grid.y));
		}

		public Vector3 GetPosition()
		{
			return GridFacade.GridToWorld(m_cell) + RoadwayOffset[(int)point] + new Vector3(0f, 0f, Depth) + m_offset;
		}

		/// <summary>Heading towards another point, in degrees on the grid (0 along x, 90 along y).</summary>
		public float GetAngle(IMobPath p)
		{
			var other = p as RoadDrivePath;
			if (other == null) return 0f;
			var diff = other.m_cell - m_cell;
			if (diff.x > 0) return 0f;
			if (diff.y > 0) return 90f;
			if (diff.x < 0) return 180f;
			if (diff.y < 0) return 270f;
			// A turn inside the cell keeps a fixed heading per starting corner.
			switch (point)
			{
			case RoadwayPoint.TOPLEFT: return 180f;
			case RoadwayPoint.TOPRIGHT: return 270f;
			case RoadwayPoint.BOTTOMRIGHT: return 0f;
			default: return 90f;
			}
		}

		public IEnumerable<IMobPath> NearPath()
		{
			var facade = GridFacade.Instance;
			var x = (int)m_cell.x;
			var y = (int)m_cell.y;
			switch (point)
			{
			case RoadwayPoint.TOPLEFT:
				yield return facade.IsRoad(x, y - 1) ? Next(new Vector2(x, y - 1), RoadwayPoint.TOPRIGHT) : Next(m_cell, RoadwayPoint.BOTTOMLEFT);
				break;
			case RoadwayPoint.TOPRIGHT:
				yield return facade.IsRoad(x + 1, y) ? Next(new Vector2(x + 1, y), RoadwayPoint.BOTTOMRIGHT) : Next(m_cell, RoadwayPoint.TOPLEFT);
				break;
			case RoadwayPoint.BOTTOMRIGHT:
				yield return facade.IsRoad(x, y + 1) ? Next(new Vector2(x, y + 1), RoadwayPoint.BOTTOMLEFT) : Next(m_cell, RoadwayPoint.TOPRIGHT);
				break;
			default:
				yield return facade.IsRoad(x - 1, y) ? Next(new Vector2(x - 1, y), RoadwayPoint.TOPLEFT) : Next(m_cell, RoadwayPoint.BOTTOMRIGHT);
				break;
			}
		}

		/// <summary>The four corners of the cell at a grid position.</summary>
		public IEnumerable<IMobPath> GetAllPath(Vector3 grid)
		{
			var cell = new Vector2(Mathf.Round(grid.x), Mathf.Round(grid.y));
			return new[] { RoadwayPoint.TOPLEFT, RoadwayPoint.TOPRIGHT, RoadwayPoint.BOTTOMLEFT, RoadwayPoint.BOTTOMRIGHT }
				.Select(p => (IMobPath)Next(cell, p)).ToList();
		}

		public void SetOffset(Vector3 offset)
		{
			m_offset = offset;
		}

		public bool Equals(IMobPath p)
		{
			var other = p as RoadDrivePath;
			return other != null && other.m_cell == m_cell && other.point == point;
		}

		private RoadDrivePath Next(Vector2 cell, RoadwayPoint next)
		{
			return new RoadDrivePath(cell, next, m_offset);
		}
	}
}
