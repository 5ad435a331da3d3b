/*
 * Builds a tk2d sprite from the Texture2D at m_targetPath, scaled to fit inside the m_size box
 * while keeping its aspect ratio. It also resizes an optional drop-shadow sprite to match. Refresh
 * rebuilds only when a different, non-null texture arrives.
 */
namespace President.Binders {
	using UnityEngine;
	using System.Collections.Generic;
		
	/// <summary>
	/// textureの値をspriteにセットする
	/// </summary>
	[RequireComponent(typeof(tk2dSpriteFromTexture))]
	public class TextureSpriteBinder : Binder
	{
		private tk2dSpriteFromTexture m_sprite;

		[SerializeField]
		protected string m_targetPath;

		[SerializeField]
		protected tk2dSlicedSprite m_dropShadowSprite;

		private Texture2D m_texture;

		[SerializeField]
		protected Vector2 m_size = new Vector2(10, 10);

		protected override void AwakeImpl()
		{
			m_sprite = GetComponent<tk2dSpriteFromTexture>();
		}

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
	
		public override void Refresh()
		{
			var value = GetValue(m_targetPath) as Texture2D;
			if (value == null || value == m_texture) {
				return;
			}

			m_texture = value;
			var hScale = m_size.y / m_texture.height;
			var wScale = m_size.x / m_texture.width;
			// The smaller ratio makes the whole texture fit: for a 10x10 box and a 200x100
			// texture, hScale 0.1 and wScale 0.05 give a scale of 0.05, 20 pixels per meter and a
			// 10x5 shadow.
			var scale = Mathf.Min(hScale, wScale);
			var size = tk2dSpriteCollectionSize.PixelsPerMeter(1 / scale);

			m_sprite.Create(size, m_texture, tk2dBaseSprite.Anchor.MiddleCenter);

			// 影のサイズを調節
			if (m_dropShadowSprite != null) {
				m_dropShadowSprite.dimensions = new Vector2(m_texture.width * scale, m_texture.height * scale);
			}
		}

		void OnDrawGizmos() {
			// Transform the local matrix into world space
			Gizmos.matrix = transform.localToWorldMatrix;
			// Draws the m_size box in the object's local space so the fit area is visible in the
			// editor.
			Gizmos.DrawWireCube(Vector3.zero, m_size);
		}
	}
}
