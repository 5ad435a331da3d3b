/*
 * Holds a tint, a mono amount and a button visibility for one camera, and pushes them into global
 * shader properties just before that camera renders.
 */
using UnityEngine;

namespace President.Views
{
    /// <summary>
    /// window UI の色相を管理するクラス
    /// </summary>
	public class WindowColorSwitcher : MonoBehaviour
	{
		[SerializeField]
		private Color m_color;
		[SerializeField, Range(0, 1)]
		private float m_mono = 0;
		[SerializeField, Range(0, 1)]
		private float m_buttonVisibility = 1;

		public Color color
		{
			get{ return m_color; }
			set{ m_color = value; }
		}

		public float mono
		{
			get{ return m_mono; }
			set{ m_mono = value; }
		}

		public float buttonVisibility
		{
			get{ return m_buttonVisibility; }
			set{ m_buttonVisibility = value; }
		}

		public void Set(Color color, float mono, float buttonVisibility)
		{
			this.color = color;
			this.mono = mono;
			this.buttonVisibility = buttonVisibility;
		}

		void OnPreRender ()
		{
			Shader.SetGlobalColor("_PresidentGUIColor", m_color);
			Shader.SetGlobalFloat("_PresidentGUIMono", m_mono);
			Shader.SetGlobalFloat("_PresidentButtonVisibility", m_buttonVisibility);
			
			// The MONO_ON keyword is enabled only while mono is above zero.
			if(m_mono > 0)
				Shader.EnableKeyword("MONO_ON");
			else
				Shader.DisableKeyword("MONO_ON");
		}

		void OnPostRender ()
		{
			// Resets the globals to white, 0 and 1 so cameras that render later see neutral GUI
			// values.
			Shader.SetGlobalColor("_PresidentGUIColor", Color.white);
			Shader.SetGlobalFloat("_PresidentGUIMono", 0);
			Shader.SetGlobalFloat("_PresidentButtonVisibility", 1);
			Shader.DisableKeyword("MONO_ON");
		}

		void OnApplicationQuit ()
		{
			// Also resets on quit, so the global shader state set here is not left behind.
			OnPostRender();
		}
	}
}
