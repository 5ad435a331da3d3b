using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Effects attached to a building's sprite (glitter, smoke from chimneys...), shown while the
	/// building is complete and visible.
	/// </summary>
	public class SpriteEffectController : BuildingHandler
	{
		[SerializeField] private GameObject[] m_effects = new GameObject[0];

		public override void Initialize(IBuildingModel model)
		{
			Apply();
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			Apply();
		}

		private void Apply()
		{
			var model = building.buildingModel;
			var show = model != null && model.completed && model.visible;
			foreach (var effect in m_effects)
			{
				if (effect != null) effect.SetActive(show);
			}
		}

		protected override void OnReleaseImpl()
		{
			foreach (var effect in m_effects)
			{
				if (effect != null) effect.SetActive(false);
			}
		}
	}
}
