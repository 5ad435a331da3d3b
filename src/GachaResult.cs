using System;
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using President.Views;

/// <summary>
/// The prize scene of a draw (Common/GachaResult): the prize building stands in it and the result
/// panel is shown over it.
/// </summary>
public class GachaResult : MonoBehaviour
{
	[SerializeField] Transform m_buildingLocator;

	Building m_building;
	Transform m_buildingParent;
	GachaResultPanel m_panel;

	public void Setup(Building building, Texture2D itemImage, GachaItemModel item, GachaResultPanel.SpecialistData specialist, Action onExit)
	{
		m_building = building;
		m_buildingParent = building.transform.parent;
		if (m_buildingLocator != null) {
			var t = building.transform;
			t.parent = m_buildingLocator;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
		}

		m_panel = PanelManager.Instance.Show<GachaResultPanel>("GachaResultPanel");
		m_panel.Setup(item, itemImage, specialist, onExit);
	}

	/// <summary>
	/// Offers another draw of the gacha as it is now.
	/// </summary>
	public void SetupOnRetry(GachaModel newGachaModel, Action<GachaResultPanel> onRetry)
	{
		if (m_panel != null && newGachaModel != null) m_panel.EnableRetry(onRetry);
	}

	/// <summary>
	/// Hides the panel and gives the building back to where it was.
	/// </summary>
	public void Cleanup()
	{
		if (m_panel != null) {
			m_panel.Hide();
			m_panel = null;
		}
		if (m_building != null) {
			m_building.transform.parent = m_buildingParent;
			m_building = null;
		}
	}
}
