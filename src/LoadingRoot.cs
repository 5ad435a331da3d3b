using UnityEngine;

namespace President
{
	/// <summary>
	/// The "loading" part of the fade screen: its label and the sprites around it, faded together.
	/// </summary>
	public class LoadingRoot : MonoBehaviour
	{
		[SerializeField]
		private tk2dTextMesh m_label;

		public tk2dTextMesh Label
		{
			get { return m_label; }
		}

		public void SetAlpha(float alpha)
		{
			foreach (var sprite in GetComponentsInChildren<tk2dBaseSprite>(true))
			{
				var c = sprite.color;
				c.a = alpha;
				sprite.color = c;
			}
			foreach (var text in GetComponentsInChildren<tk2dTextMesh>(true))
			{
				var c = text.color;
				c.a = alpha;
				text.color = c;
			}
		}
	}
}
