using UnityEngine;

namespace President.Views
{
	/// <summary>
	/// The tips part of the fade screen: its TipsViewer and everything around it, faded together.
	/// </summary>
	public class TipsRoot : MonoBehaviour
	{
		[SerializeField]
		private TipsViewer m_viewer;

		public TipsViewer Viewer
		{
			get { return m_viewer; }
		}

		public void SetAlpha(float alpha)
		{
			foreach (var sprite in GetComponentsInChildren<tk2dBaseSprite>(true))
			{
				var c = sprite.color;
				c.a = alpha;
				sprite.color = c;
			}
			foreach (var text in GetComponentsInChildren<TextMesh>(true))
			{
				var c = text.color;
				c.a = alpha;
				text.color = c;
			}
		}
	}
}
