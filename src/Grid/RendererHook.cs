using System;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Tells whether a building is inside the grid camera's view (with a margin), and raises
	/// OnChangeState when that changes, so far-away buildings can skip work.
	/// </summary>
	public class RendererHook : MonoBehaviour
	{
		/// <summary>Part of the screen size added around the view.</summary>
		[SerializeField] private float m_margin = 0.25f;

		private Vector3 m_position;
		private bool m_hasPosition;

		public event Action OnChangeState = () => { };

		public bool visible { get; private set; }

		/// <summary>The building moved to a world position.</summary>
		public void UpdatePosition(Vector3 worldPos)
		{
			m_position = worldPos;
			m_hasPosition = true;
			Check();
		}

		private void LateUpdate()
		{
			Check();
		}

		private void OnDisable()
		{
			SetVisible(false);
		}

		private void Check()
		{
			if (!m_hasPosition || !isActiveAndEnabled) return;
			var gridCamera = SingletonBehaviour<GridCamera>.Instance;
			if (gridCamera == null || gridCamera.camera == null) return;

			var screen = gridCamera.WorldToScreen(m_position);
			var mx = Screen.width * m_margin;
			var my = Screen.height * m_margin;
			SetVisible(screen.x >= -mx && screen.x <= Screen.width + mx && screen.y >= -my && screen.y <= Screen.height + my);
		}

		private void SetVisible(bool value)
		{
			if (visible == value) return;
			visible = value;
			OnChangeState();
		}
	}
}
