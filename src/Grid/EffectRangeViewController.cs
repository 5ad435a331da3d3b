/*
 * Draws a building's effect range on the grid as tinted ground tiles plus an outline. Assigning
 * effect clears what was drawn and, for any type other than None, calls Locate. Locate fills one
 * pooled ground effect per area cell and hands the split area to the edge drawer. Dispose returns
 * every tile to the facade's effect pool, and OnDestroy or release unsubscribes from selection
 * events and disposes.
 */
using UnityEngine;
using System.Collections.Generic;

using President.Models;
using President.Models.Skills;

namespace President.Grid
{
	public class EffectRangeViewController : BuildingHandler
	{
		public enum EffectType
		{
			None, //未設定
			RescueArea, //難民区域
            BuyoutArea, //出島区域
		};

		private EffectType m_effect;
		public EffectType effect
		{
			get { return m_effect; }
			set
			{
				// Assigning the current type again does nothing; setting None only clears the
				// drawing.
				if (m_effect != value)
				{
					Dispose();
					m_effect = value;
					if(value!=EffectType.None)
					{
						Locate();
					}
				}
			}
		}

		private readonly AreaDrawer<AreaEdgeEffect> m_edgeDrawer = new AreaDrawer<AreaEdgeEffect>(GridEffects.Type.AREA_EDGE);
		/// <summary>
		/// Holds every ground effect acquired by Locate, so Dispose can return each one.
		/// </summary>
		private readonly List<GridEffect> m_usedEffects = new List<GridEffect>();

		void Awake()
		{
		}

		public void OnSelectedBuilding()
		{
		}

		public void OnUnselectedBuilding()
		{
		}

		private void Locate()
		{
			// Clearing first means repeated calls replace the drawing instead of stacking tiles.
			Dispose();
			var model = building.buildingModel;
			if (model == null)
			{
				return;
			}

			IArea area;
			Color c;
			switch(effect)
			{

			case EffectType.RescueArea: //難民区域
				{
					// Only buildings whose active skill is a HappeningBuildingActiveSkill get a
					// rescue area; others use RectArea.Empty and draw nothing.
					area = (model.def.activeSkill is HappeningBuildingActiveSkill) ? model.GetEffectArea() : RectArea.Empty;
					c = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				}
				break;
            case EffectType.BuyoutArea: //出島区域
                {
                    // Buildings owned by user id 1 and definitions outside the two ids below draw
                    // nothing.
                    if(building.buildingModel.user.id == 1)
                    {
                        return;
                    }
                    switch (building.buildingModel.def.id)
                    {
                        case 48://畑
                        case 53://ソーラーパネル
                            break;
                        default:
                            return;
                    }
                    area = model.buyoutArea;
                    // The tint reuses the owner colour from the BuildingOwnerColorController on
                    // the same object, at half alpha. That component must be present.
                    c = ((IColorProvider)GetComponent<BuildingOwnerColorController>()).color.mulColor;
                    c.a = 0.5f;
                }
                break;
			default:
				{
					return;
				}
			}
			foreach (var pos in area)
			{
				var groundEffect = facade.effects.Acquire<GroundEffect>(GridEffects.Type.GROUND_EFFECT);
				groundEffect.Set(pos, GridEffect.Rotation.NONE);
				groundEffect.color = c;
				m_usedEffects.Add(groundEffect);
			}
			// The outline is drawn from the area split into parts, while the tiles are placed per
			// cell.
			m_edgeDrawer.SetAreas(area.Split());
		}

		private void Dispose()
		{
			foreach (var e in m_usedEffects)
			{
				facade.effects.RequestDiscard(e);
			}
			m_usedEffects.Clear();
			// The edge drawer is disposed here as well, so the outline and the tiles are always
			// cleared together.
			m_edgeDrawer.Dispose();
		}

		private void OnDestroy()
		{
			if(building)
			{
				building.OnSelect -= OnSelectedBuilding;
                building.OnUnselect -= OnUnselectedBuilding;
			}
			Dispose();
		}
		
		protected override void OnReleaseImpl()
		{
			// Release runs the same cleanup as destruction. m_effect is left as it was, so
			// assigning that same type again later does not redraw.
			OnDestroy();
		}
	}
}
