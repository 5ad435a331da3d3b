using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Tilts the whole city around the view axis while active (the buy effect turns it back
	/// from 30 degrees); inactive it stands straight.
	/// </summary>
	public class GridRotator : SingletonBehaviour<GridRotator>
	{
		private bool m_active;
		private Quaternion m_baseRotation;

		/// <summary>Degrees of the tilt while active.</summary>
		public float rot { get; set; }

		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value) return;
				if (value) m_baseRotation = transform.localRotation;
				m_active = value;
				if (!value)
				{
					rot = 0f;
					transform.localRotation = m_baseRotation;
				}
			}
		}

		private void LateUpdate()
		{
			if (!m_active) return;
			transform.localRotation = m_baseRotation * Quaternion.Euler(0f, 0f, rot);
		}
	}
}
