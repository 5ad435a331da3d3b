using UnityEngine;
using President.Models;

namespace President.Grid
{
	public partial class Building
	{
		/// <summary>The footprint of the building's model: its cells and its home cell.</summary>
		public BuildingModel.Footprint area
		{
			get { return buildingModel != null ? buildingModel.area : null; }
		}

		/// <summary>Width and depth of the footprint in cells, as the building is turned.</summary>
		public Vector2 size
		{
			get { return model != null ? model.GetRotatedShape() : Vector2.zero; }
		}

		/// <summary>The world position of the middle of the footprint.</summary>
		public Vector3 Center
		{
			get
			{
				if (model == null) return transform.position;
				return GridFacade.GridToWorld(model.pos + (model.GetRotatedShape() - Vector2.one) * 0.5f);
			}
		}
	}
}
