// Stand-ins for 2D Toolkit's sprite collection: tk2dSpriteCollectionData (a set of named sprites sharing a
// material), tk2dSpriteDefinition (one sprite) and tk2dSpriteCollectionSize (how many pixels make a world unit).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour {
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material material;

	// The index of the sprite with that name, or defaultValue when there is none.
	public int GetSpriteIdByName(string name, int defaultValue) {
		for (int i = 0; i < spriteDefinitions.Length; ++i) {
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
		}
		return defaultValue;
	}
}

public class tk2dSpriteDefinition {
	public string name;
	// boundsData[0] is the centre and boundsData[1] the size of the sprite, in local units.
	public Vector3[] boundsData = new Vector3[2];
}

public class tk2dSpriteCollectionSize {
	public float pixelsPerMeter;

	public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter) {
		return new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter };
	}

	// One texture pixel per world unit, as the pixel-sized UI camera uses.
	public static tk2dSpriteCollectionSize Default() {
		return PixelsPerMeter(1f);
	}
}
