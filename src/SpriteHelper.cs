using UnityEngine;

namespace President
{
	/// <summary>
	/// Names, on an object of a prefab, the sprite it shows; panels read it to download their
	/// sprites beforehand.
	/// </summary>
	public class SpriteHelper : MonoBehaviour
	{
		[SerializeField]
		private SpriteCollectionHolder.Type m_type;
		[SerializeField]
		private string m_spriteName;

		public SpriteRepresentation sprite
		{
			get { return string.IsNullOrEmpty(m_spriteName) ? null : SpriteRepresentation.CreateWith(m_type, m_spriteName); }
		}
	}
}
