/*
 * Draws ground tiles on the cells of a building's effect area that lie outside its own area,
 * taking the tiles from the facade's GridEffects pool. Turning enableEffect on or off, or a
 * building update while it is on, redraws everything by returning all tiles and acquiring new
 * ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Lights the cells a building affects around it while enableEffect is on (after a promotion
	/// the new effect area is shown this way).
	/// </summary>
	public class AreaEffectController : BuildingHandler
	{
		[SerializeField] private Color m_color = new Color(1f, 1f, 0.6f, 0.5f);

		private readonly List<GroundEffect> m_effects = new List<GroundEffect>();
		private bool m_enableEffect;

		public bool enableEffect
		{
			get { return m_enableEffect; }
			set
			{
				// Skips the redraw when the value does not change.
				if (m_enableEffect == value) return;
				m_enableEffect = value;
				Refresh();
			}
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			if (m_enableEffect) Refresh();
		}

		private void Refresh()
		{
			// Tiles are cleared first, so switching off or losing the model leaves no tiles
			// behind.
			Clear();
			var model = building != null ? building.model : null;
			if (!m_enableEffect || model == null || !building.IsValidEffectArea()) return;

			var own = model.GetArea();
			// Own cells are skipped: a 2x2 building with a 4x4 effect area gets 12 tiles.
			foreach (var cell in model.GetEffectArea().Where(c => !own.Contains(c)))
			{
				var effect = facade.effects.Acquire<GroundEffect>(GridEffects.Type.GROUND_EFFECT);
				effect.Set(cell, GridEffect.Rotation.NONE);
				effect.color = m_color;
				m_effects.Add(effect);
			}
		}

		private void Clear()
		{
			// With no tiles there is nothing to discard and no commit.
			if (!m_effects.Any()) return;
			foreach (var effect in m_effects)
			{
				facade.effects.RequestDiscard(effect);
			}
			m_effects.Clear();
			// The commit runs after all requests, so the tiles go back to the pool together.
			facade.effects.CommitDiscard();
		}

		protected override void OnReleaseImpl()
		{
			// The field is set directly to skip the setter's redraw; Clear then removes the tiles.
			m_enableEffect = false;
			Clear();
		}
	}
}
