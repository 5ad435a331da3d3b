/*
 * Stands in for a material building during a promotion move. The constructor copies the source
 * model into a temporary model and gives it its own external building view, lifted to hover
 * height. It also adds a ground frame showing the model's rotated shape and hides the source's
 * real view. Through IBuildingMoving, the position and rotation come from the temporary model.
 * Dispose must run to destroy both objects and show the real view again.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// A material building that moves together with the building it is promoted into: it gets its
	/// own ghost and ground frame, and its real view is hidden until Dispose.
	/// </summary>
	public class PromotionMaterial : IBuildingMoving
	{
		private readonly BuildingModel m_source;
		private readonly TemporaryBuildingModel m_model;
		private readonly Building m_building;
		private readonly FieldRange m_ground;
		private readonly Building m_sourceView;

		public PromotionMaterial(GridFacade facade, BuildingModel source)
		{
			m_source = source;

			m_model = new TemporaryBuildingModel(source.buildingParam);
			// Rotation is copied by rotating the new model once when the source is rotated.
			if (source.rotation) m_model.Rotate();
			m_model.pos = source.pos;

			m_building = facade.CreateBuilding(m_model, BuildingConfig.External);
			m_building.offset = new Vector2(0f, BuildingManipulator.HoverHeight);

			// The facade's prefab is used when there is one; otherwise the prefab at the Resources
			// path Grid/FieldRange is loaded.
			var prefab = facade.buildingRegionPrefab ?? (Resources.Load("Grid/FieldRange", typeof(FieldRange)) as FieldRange);
			m_ground = (FieldRange)Object.Instantiate(prefab);
			m_ground.Initialize(facade, m_model, facade.transform);
			m_ground.Show(m_model.GetRotatedShape(), false);

			m_sourceView = facade.Retrieve(source);
			// The source may have no view; then nothing is hidden, and Dispose has nothing to
			// show.
			if (m_sourceView) m_sourceView.Hide();

			var player = m_building.animationPlayer;
			if (player != null) player.PlayLiftUpAnimation();
		}

		public BuildingModel source { get { return m_source; } }
		public TemporaryBuildingModel model { get { return m_model; } }
		public Building building { get { return m_building; } }
		public FieldRange ground { get { return m_ground; } }

		Vector2 IBuildingMoving.pos { get { return m_model.pos; } }
		bool IBuildingMoving.rotation { get { return m_model.rotation; } }

		public void Dispose()
		{
			// Each object is checked first, so Dispose still works when some of them are already
			// destroyed.
			if (m_building) Object.Destroy(m_building.gameObject);
			if (m_ground) Object.Destroy(m_ground.gameObject);
			if (m_sourceView) m_sourceView.Show();
		}
	}
}
