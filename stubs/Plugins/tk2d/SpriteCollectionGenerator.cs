// Stand-in for 2D Toolkit's runtime SpriteCollectionGenerator: builds a one-sprite collection from a texture.
using UnityEngine;

namespace tk2dRuntime {
	public static class SpriteCollectionGenerator {
		// The sprite is named "Unnamed" and covers region of the texture; anchor is the origin in pixels,
		// measured from the region's lower left corner.
		public static tk2dSpriteCollectionData CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) {
			var collection = new GameObject("SpriteFromTexture").AddComponent<tk2dSpriteCollectionData>();
			var material = new Material(Shader.Find("Unlit/Transparent"));
			material.mainTexture = texture;
			collection.material = material;
			float ppm = size.pixelsPerMeter;
			var def = new tk2dSpriteDefinition { name = "Unnamed" };
			def.boundsData[0] = new Vector3((region.width / 2f - anchor.x) / ppm, (region.height / 2f - anchor.y) / ppm, 0f);
			def.boundsData[1] = new Vector3(region.width / ppm, region.height / ppm, 0f);
			collection.spriteDefinitions = new[] { def };
			return collection;
		}
	}
}
