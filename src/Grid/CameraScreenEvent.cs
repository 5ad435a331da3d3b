using UnityEngine;
using President.Tweening;

namespace President.Grid
{
	/// <summary>
	/// For a window shown over the city: FrameIn moves the grid camera just enough that a point
	/// of the window lies inside the screen, away from its edges.
	/// </summary>
	public class CameraScreenEvent : MonoBehaviour
	{
		/// <summary>Part of the screen kept clear at each edge.</summary>
		[SerializeField] private float m_margin = 0.15f;
		[SerializeField] private float m_duration = 0.3f;

		public void FrameIn(Vector3 world)
		{
			var gridCamera = SingletonBehaviour<GridCamera>.Instance;
			if (gridCamera == null || gridCamera.camera == null) return;

			var screen = gridCamera.WorldToScreen(world);
			var min = new Vector2(Screen.width * m_margin, Screen.height * m_margin);
			var max = new Vector2(Screen.width * (1f - m_margin), Screen.height * (1f - m_margin));
			var inside = new Vector2(Mathf.Clamp(screen.x, min.x, max.x), Mathf.Clamp(screen.y, min.y, max.y));
			if (inside == screen) return;

			// The camera moves by the world distance between the point and where it should be.
			var shift = gridCamera.ScreenToWorld(screen) - gridCamera.ScreenToWorld(inside);
			gridCamera.MoveTo(gridCamera.transform.position + shift, m_duration, Methods.easeOutQuad);
		}
	}
}
