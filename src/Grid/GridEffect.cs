using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// A tile drawn on the grid by GridEffects (a lit cell, an edge of an area...). It is pooled:
	/// Set places it again each time it is taken.
	/// </summary>
	public class GridEffect : MonoBehaviour
	{
		/// <summary>Quarter turns of the tile on the grid plane.</summary>
		public enum Rotation
		{
			NONE,
			R90,
			R180,
			R270,
		}

		private Color m_color = Color.white;

		public GridEffects.Type type { get; set; }

		public Vector2 pos { get; private set; }

		public Rotation rotation { get; private set; }

		public Color color
		{
			get { return m_color; }
			set
			{
				m_color = value;
				if (renderer != null) renderer.material.color = value;
			}
		}

		/// <summary>The layer the tile lies on.</summary>
		protected virtual GridLayer layer
		{
			get { return GridLayer.GROUND_EFFECT; }
		}

		public void Set(Vector2 grid, Rotation rotation)
		{
			this.pos = grid;
			this.rotation = rotation;
			transform.localPosition = GridFacade.GridToLocal(grid) + layer.ToVector();
			transform.localRotation = Quaternion.Euler(0f, 0f, -90f * (int)rotation);
		}
	}
}
