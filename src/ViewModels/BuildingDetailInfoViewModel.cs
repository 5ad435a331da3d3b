/*
 * Holds the one building currently selected in the detail panel and keeps each building's isSelect
 * flag in step with that choice.
 */
using UnityEngine;

namespace President.ViewModels
{
	public class BuildingDetailInfoViewModel : ViewModel
	{
		TargetBuildingViewModel m_selecteBuilding;

		public BuildingDetailInfoViewModel ()
		{
		}

		public TargetBuildingViewModel selectedItem {
			get { return m_selecteBuilding; }
			set { m_selecteBuilding = value; }
		}

		public bool isSelected {
			get { return m_selecteBuilding != null; }
		}

		/// <summary>
		/// Clears the old selection's flag before flagging the new one, and passing null deselects.
		/// The selectedItem setter skips these flag updates.
		/// </summary>
		public void Set(TargetBuildingViewModel selectedBuilding)
		{
			if (m_selecteBuilding != null) {
				m_selecteBuilding.isSelect = false;
				m_selecteBuilding.SetDirty ();
			}
			if (selectedBuilding != null) {
				selectedBuilding.isSelect = true;
				selectedBuilding.SetDirty ();
			}
			m_selecteBuilding = selectedBuilding;

			SetDirty ();
		}
	}
}
