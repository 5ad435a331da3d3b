using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// A hit point bar over a building or attacker: a coloured progress bar with an optional text.
	/// </summary>
	public class HitPointBar : MonoBehaviour
	{
		[SerializeField] private ProgressBar m_progress;
		[SerializeField] private Renderer m_barRenderer;
		[SerializeField] private TextMesh m_text;

		private Color m_color = Color.green;

		public float Total;
		public float Current;

		public Color Color
		{
			get { return m_color; }
			set
			{
				m_color = value;
				if (m_barRenderer != null) m_barRenderer.material.color = value;
			}
		}

		/// <summary>Shows Current out of Total on the bar.</summary>
		public void UpdateProgress()
		{
			var progress = m_progress ?? GetComponentInChildren<ProgressBar>();
			if (progress == null) return;
			progress.Total = Total;
			progress.Current = Current;
			progress.UpdateProgress();
		}

		public void UpdateText(string text)
		{
			if (m_text != null) m_text.text = text;
		}
	}
}
