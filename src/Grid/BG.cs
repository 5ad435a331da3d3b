using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// The ground of one area (a prefab loaded from the area's asset): its tile map and the
	/// ground information (rivers) of its cells. BGManager places it at its offset from the
	/// current area.
	/// </summary>
	public class BG : MonoBehaviour, IGroundInformationProvider
	{
		[SerializeField] private tk2dTileMap m_tileMap;
		/// <summary>Decorations of the ground, such as the water of rivers.</summary>
		[SerializeField] private GameObject m_background;

		private Transform m_transform;
		private Vector2 m_offset;

		public AreaDef area { get; private set; }

		public Transform myTransform
		{
			get { return m_transform ?? (m_transform = transform); }
		}

		public tk2dTileMap tileMap
		{
			get { return m_tileMap ?? (m_tileMap = GetComponentInChildren<tk2dTileMap>()); }
		}

		/// <summary>offset is the grid position of the area's first cell.</summary>
		public void Setup(Vector2 offset, AreaDef area)
		{
			m_offset = offset;
			this.area = area;
		}

		/// <summary>The river decorations show only where the area's settings use the ground information.</summary>
		public void ToggleBackground(AreaSettingModel setting)
		{
			if (m_background != null)
			{
				m_background.SetActive(setting == null || !setting.dontUseGroundInfo);
			}
		}

		/// <summary>Rivers are the cells whose field type is water.</summary>
		public GroundType GetAt(int x, int y)
		{
			if (area == null) return GroundType.NORMAL;
			var fieldTypes = AreaFieldTypeDef.GetArea(area);
			if (fieldTypes == null) return GroundType.NORMAL;

			return FieldTypeGroundInfomationProvider.GetGroundType(fieldTypes, x - (int)m_offset.x, y - (int)m_offset.y);
		}
	}
}
