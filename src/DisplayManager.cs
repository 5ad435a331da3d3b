using UnityEngine;
using President;
using President.Views;

/// <summary>
/// The display of the scene: the camera the UI is drawn with.
/// </summary>
public class DisplayManager : SingletonBehaviour<DisplayManager>
{
	[SerializeField]
	private Camera m_uiCamera;

	public Camera UICamera
	{
		get
		{
			if (m_uiCamera == null && SingletonBehaviour<UICamera>.Instance != null)
			{
				m_uiCamera = SingletonBehaviour<UICamera>.Instance.mainCamera.GetComponent<Camera>();
			}
			return m_uiCamera;
		}
	}
}
