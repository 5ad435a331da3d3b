/*
 * Fires Invoke when a renderer on this object becomes visible to any camera, or when it becomes
 * invisible if m_reverse is set.
 */
namespace President.Binders {
	using UnityEngine;

	public class VisibleCommander : Commander
	{
		[SerializeField]
		private bool m_reverse;

		private void OnBecameVisible()
		{
			if (!m_reverse) {
				Invoke();
			}
		}
		
		private void OnBecameInvisible()
		{
			if (m_reverse) {
				Invoke();
			}
		}
	}
}
