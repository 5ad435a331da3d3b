/*
 * Scene singleton exposing the cameras that panels are moved between, from frontmost to back, plus
 * an invisible transform and an overlay camera. PanelManager parents NORMAL panels to the main
 * camera and all others to the frontmost camera.
 */
using UnityEngine;

namespace President.Views
{
	/// <summary>
    /// UIで使用するカメラを保持しているクラス
    /// 必ず Scene に一つ配置する必要がある
    /// </summary>
	public class UICamera : SingletonBehaviour<UICamera>
	{
		[SerializeField]
		private Camera m_frontMostCamera;
		[SerializeField]
		private Camera m_preFrontCamera;
		[SerializeField]
		private tk2dCamera m_mainCamera;
		[SerializeField]
		private Camera m_preBackCamera;
		[SerializeField]
		private Camera m_backCamera;
		[SerializeField]
		private Transform m_invisible;
		// 弾幕用、UIより前に表示
		[SerializeField]
		private tk2dCamera m_overlayCamera;

		public Camera frontMostCamera
		{
			get{ return m_frontMostCamera; }
		}

		public Camera preFrontCamera
		{
			get{ return m_preFrontCamera; }
		}
		
		public tk2dCamera mainCamera
		{
			get{ return m_mainCamera; }
		}

		public Camera preBackCamera
		{
			get{ return m_preBackCamera; }
		}

		public Camera backCamera
		{
			get{ return m_backCamera; }
		}

		public Transform invisible
		{
			get{ return m_invisible; }
		}

		public tk2dCamera OverlayCamera
		{
			get { return m_overlayCamera; }
		}
	}
}
