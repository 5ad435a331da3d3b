using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Keeps one building marked: the building set is selected and tinted with the holder's colour,
	/// and the previous one goes back to white and unselected.
	/// </summary>
	public class BuildingHolder
	{
		private readonly Color m_color;
		private Building m_building;

		public BuildingHolder(Color color)
		{
			m_color = color;
		}

		public Building building
		{
			get { return m_building ? m_building : null; }
		}

		public void Set(Building target)
		{
			if (m_building == target) return;

			if (m_building)
			{
				m_building.color = Color.white;
				m_building.selected = false;
			}

			m_building = target;

			if (m_building)
			{
				m_building.color = m_color;
				m_building.selected = true;
			}
		}
	}
}
