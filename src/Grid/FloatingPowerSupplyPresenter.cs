using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// The icon floating over a building that lacks electricity or water; the building's own
	/// PowerSupplyPresenter decides when it shows.
	/// </summary>
	public class FloatingPowerSupplyPresenter : BuildingHandler
	{
		[SerializeField] private GameObject m_icon;
		[SerializeField] private Vector3 m_offset = new Vector3(0f, 30f, -100f);

		public override void Initialize(IBuildingModel model)
		{
			if (m_icon != null)
			{
				m_icon.transform.parent = building.balloonRoot;
				m_icon.transform.localPosition = m_offset;
			}
			Apply();
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			Apply();
		}

		private void Apply()
		{
			if (m_icon == null) return;
			var presenter = GetComponent<PowerSupplyPresenter>();
			m_icon.SetActive(presenter != null && presenter.IsAlert() && !facade.session.isFriendView);
		}

		protected override void OnReleaseImpl()
		{
			if (m_icon != null) m_icon.SetActive(false);
		}

		private void OnDestroy()
		{
			if (m_icon != null) Destroy(m_icon);
		}
	}
}
