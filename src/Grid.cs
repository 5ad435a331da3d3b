using UnityEngine;
using President.Grid;

/// <summary>
/// One cell of the city grid. GridFacade.GetGrid hands out one shared instance per cell, so two
/// references to the same cell compare equal by reference.
/// </summary>
public class Grid
{
	private readonly int m_x;
	private readonly int m_y;

	public Grid(int x, int y)
	{
		m_x = x;
		m_y = y;
	}

	public int X { get { return m_x; } }
	public int Y { get { return m_y; } }
	public int x { get { return m_x; } }
	public int y { get { return m_y; } }

	/// <summary>
	/// World position of the cell, as GridFacade maps it.
	/// </summary>
	public Vector3 Position
	{
		get { return GridFacade.GridToWorld(new Vector3(m_x, m_y, 0f)); }
	}

	public bool Equals(Grid other)
	{
		if (ReferenceEquals(other, null)) return false;
		return m_x == other.m_x && m_y == other.m_y;
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as Grid);
	}

	public override int GetHashCode()
	{
		return (m_x * 397) ^ m_y;
	}

	public override string ToString()
	{
		return string.Format("Grid({0}, {1})", m_x, m_y);
	}
}
