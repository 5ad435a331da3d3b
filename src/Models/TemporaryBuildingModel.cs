using System;
using UnityEngine;
using President.Models.Defs;
using President.Models.Defs.Internals;

namespace President.Models
{
	/// <summary>
	/// A building that is only shown: the ghost being placed or moved, and copies used by effects.
	/// It belongs to no collection and changes nothing in the city.
	/// </summary>
	public class TemporaryBuildingModel : IBuildingModel, IOwnedByUser
	{
		private readonly BuildingParameterDef m_param;
		private readonly Users.Ref m_user;
		private readonly bool m_completed;
		private Vector2 m_floatPos;
		private Vector2 m_pos;
		private bool m_rotation;
		private bool m_frozen;
		private bool m_placable = true;
		private PriceModel m_movingCost;

		public TemporaryBuildingModel(BuildingParameterDef param)
			: this(null, param, true)
		{
		}

		public TemporaryBuildingModel(Users.Ref user, BuildingParameterDef param, bool completed)
		{
			m_user = user;
			m_param = param;
			m_completed = completed;
		}

		public event Action<BuildingModel.Event> OnEvent;

		void Emit()
		{
			if (OnEvent != null) {
				OnEvent(new BuildingModel.Event(this));
			}
		}

		public BuildingDef def { get { return m_param.building; } }

		public BuildingParameterDef buildingParam { get { return m_param; } }

		public Users.Ref user { get { return m_user; } }

		public bool completed { get { return m_completed; } }

		public string name { get { return def.name; } }

		public bool isRoad { get { return def.isRoad; } }

		public bool isBridge { get { return def.isBridge; } }

		public bool isCollectable { get { return false; } }

		public double increaseCoin { get { return ((IBuildingParameter)m_param).increaseCoin; } }

		/// <summary>
		/// The cell the ghost stands on.
		/// </summary>
		public Vector2 pos {
			get { return m_pos; }
			set {
				m_pos = new Vector2(Mathf.Round(value.x), Mathf.Round(value.y));
				m_floatPos = value;
				Emit();
			}
		}

		/// <summary>
		/// Where the finger holds the ghost; the ghost follows it cell by cell unless frozen.
		/// </summary>
		public Vector2 floatPos {
			get { return m_floatPos; }
			set {
				m_floatPos = value;
				if (m_frozen) {
					return;
				}
				var cell = new Vector2(Mathf.Round(value.x), Mathf.Round(value.y));
				if (cell != m_pos) {
					m_pos = cell;
					Emit();
				}
			}
		}

		public bool rotation { get { return m_rotation; } }

		public void Rotate()
		{
			m_rotation = !m_rotation;
			Emit();
		}

		/// <summary>
		/// Width and depth as the ghost is turned.
		/// </summary>
		public Vector2 shape { get { return this.GetShape(m_rotation); } }

		public Vector2 effectRange {
			get {
				var range = m_param.GetEffectRange();
				return m_rotation ? new Vector2(range.y, range.x) : range;
			}
		}

		public AssetLocation baseAsset {
			get { return def.GetBaseAsset(m_completed, m_rotation, m_param.level - 1, BuildingModel.isLower); }
		}

		public AssetLocation materialAsset {
			get { return def.GetMaterialAsset(m_completed, m_rotation, m_param.level - 1, BuildingModel.isLower); }
		}

		/// <summary>
		/// The scaffold shown while the ghost waits to be built.
		/// </summary>
		public AssetLocation stillBaseAsset {
			get { return def.GetBaseAsset(false, m_rotation, m_param.level - 1, BuildingModel.isLower); }
		}

		public AssetLocation stillMaterialAsset {
			get { return def.GetMaterialAsset(false, m_rotation, m_param.level - 1, BuildingModel.isLower); }
		}

		public BuildingParameterDef paramDef { get { return m_param; } }

		public bool visible { get { return true; } }

		/// <summary>
		/// What moving the building to the ghost's cell costs.
		/// </summary>
		public PriceModel movingCost {
			get { return m_movingCost; }
			set {
				m_movingCost = value;
				Emit();
			}
		}

		/// <summary>
		/// Whether the ghost may be put down where it stands.
		/// </summary>
		public bool placable { get { return m_placable; } }

		public void SetPlacable(bool placable)
		{
			if (m_placable == placable) {
				return;
			}
			m_placable = placable;
			Emit();
		}

		/// <summary>
		/// Keeps the ghost on its cell while it is being dropped.
		/// </summary>
		public void Freeze()
		{
			m_frozen = true;
		}

		public void Unfreeze()
		{
			m_frozen = false;
		}
	}
}
