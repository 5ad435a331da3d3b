// Stand-in for 2D Toolkit's tk2dSpriteFromTexture: shows a whole texture as the sprite on the same object.
using UnityEngine;

public class tk2dSpriteFromTexture : MonoBehaviour {
	public Texture texture;
	public tk2dSpriteCollectionSize spriteCollectionSize = tk2dSpriteCollectionSize.Default();
	public tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.MiddleCenter;

	tk2dSpriteCollectionData m_collection;

	// Builds a collection from the texture, replacing the previous one, and puts it on the sprite
	// (a tk2dSprite is added when the object has none).
	public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture texture, tk2dBaseSprite.Anchor anchor) {
		this.spriteCollectionSize = spriteCollectionSize;
		this.texture = texture;
		this.anchor = anchor;
		if (m_collection != null) Destroy(m_collection.gameObject);
		int a = (int)anchor;
		var origin = new Vector2(texture.width * (a % 3) / 2f, texture.height * (a / 3) / 2f);
		m_collection = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(texture, spriteCollectionSize, new Rect(0, 0, texture.width, texture.height), origin);
		var sprite = GetComponent<tk2dBaseSprite>();
		if (sprite == null) sprite = gameObject.AddComponent<tk2dSprite>();
		sprite.SetSprite(m_collection, 0);
	}
}
