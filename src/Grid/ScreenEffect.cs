using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Full-screen effects over the city (TV noise, the monitor frame, skill flashes). While it is
	/// valid the grid camera draws into CaptureTexture and this object's camera shows that texture
	/// on RenderingPlane.
	/// </summary>
	public class ScreenEffect : MonoBehaviour
	{
		[SerializeField] private RenderTexture m_captureTexture;
		[SerializeField] private GameObject m_renderingPlane;
		[SerializeField] private GameObject m_monitorFramePlane;
		[SerializeField] private SkillEffectPlane m_skillEffectPlane;
		[SerializeField] private Transform m_specialistEffectParent;
		[SerializeField] private float m_frontDepth = 2.0f;

		private float m_defaultDepth;

		public RenderTexture CaptureTexture
		{
			get { return m_captureTexture ?? (m_captureTexture = new RenderTexture(Screen.width, Screen.height, 24)); }
		}

		public GameObject RenderingPlane { get { return m_renderingPlane; } }
		public GameObject MonitorFramePlane { get { return m_monitorFramePlane; } }
		public SkillEffectPlane SkillEffectPlane { get { return m_skillEffectPlane; } }
		public Transform SpecialistEffectParent { get { return m_specialistEffectParent != null ? m_specialistEffectParent : transform; } }

		private void Awake()
		{
			if (camera != null) m_defaultDepth = camera.depth;
		}

		/// <summary>Draws the effect at its usual depth, under the UI.</summary>
		public void SetDepthDefault()
		{
			if (camera != null) camera.depth = m_defaultDepth;
		}

		/// <summary>Draws the effect in front of everything, as during a fade.</summary>
		public void SetDepthFront()
		{
			if (camera != null) camera.depth = m_frontDepth;
		}

		public void SetNoisePower(float power)
		{
			if (m_renderingPlane != null && m_renderingPlane.renderer != null)
			{
				m_renderingPlane.renderer.material.SetFloat("_NoisePower", power);
			}
		}

		/// <summary>
		/// Routes the grid camera into CaptureTexture and shows it on the plane, or gives the grid
		/// camera the screen back.
		/// </summary>
		public void SetValid(bool valid)
		{
			var grid = SingletonBehaviour<GridCamera>.Instance;
			if (grid != null && grid.camera != null && grid.camera != camera)
			{
				grid.camera.targetTexture = valid ? CaptureTexture : null;
			}
			if (camera != null) camera.enabled = valid;
			if (m_renderingPlane != null) m_renderingPlane.SetActive(valid);
		}

		/// <summary>The scale at which a unit plane covers this camera's view.</summary>
		public Vector2 GetPlaneScale()
		{
			if (camera == null) return Vector2.one;
			var height = camera.orthographicSize * 2f;
			return new Vector2(height * camera.aspect, height);
		}
	}
}
