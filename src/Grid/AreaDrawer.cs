using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Draws the outline of areas with tiles of type T: one tile for each side of a cell that lies
	/// on the border of its area.
	/// </summary>
	public class AreaDrawer<T> where T : GridEffect
	{
		private static readonly Vector2[] Sides = { new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0) };

		private readonly GridEffects.Type m_type;
		private readonly List<T> m_effects = new List<T>();

		public AreaDrawer(GridEffects.Type type)
		{
			m_type = type;
		}

		private static GridEffects effects
		{
			get { return SingletonBehaviour<GridFacade>.Instance.effects; }
		}

		public void SetAreas(IEnumerable<RectArea> areas)
		{
			Dispose();
			foreach (var area in areas)
			{
				foreach (var cell in area)
				{
					for (var i = 0; i < Sides.Length; i++)
					{
						if (area.Contains(cell + Sides[i])) continue;
						var effect = effects.Acquire<T>(m_type);
						effect.Set(cell, (GridEffect.Rotation)i);
						m_effects.Add(effect);
					}
				}
			}
		}

		public void Dispose()
		{
			if (!m_effects.Any()) return;
			foreach (var effect in m_effects)
			{
				effects.RequestDiscard(effect);
			}
			m_effects.Clear();
			effects.CommitDiscard();
		}
	}
}
