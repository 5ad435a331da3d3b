// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite picked by id from a sprite collection.
// It keeps the values set on it and draws nothing.
using System;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour {
	// Where the sprite's origin sits on its rectangle.
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	// Raised after the collection or the sprite id changes.
	public event Action<tk2dBaseSprite> SpriteChanged;

	public tk2dSpriteCollectionData Collection {
		get { return collection; }
		set { SetSprite(value, _spriteId); }
	}

	public int spriteId {
		get { return _spriteId; }
		set { SetSprite(collection, value); }
	}

	public Color color {
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale {
		get { return _scale; }
		set { _scale = value; }
	}

	// Flipping mirrors the scale on that axis.
	public bool FlipX {
		get { return _scale.x < 0; }
		set { _scale.x = value ? -Mathf.Abs(_scale.x) : Mathf.Abs(_scale.x); }
	}

	// The definition of the current sprite, or null when the collection does not hold it.
	public tk2dSpriteDefinition GetCurrentSpriteDef() {
		if (collection == null || collection.spriteDefinitions == null) return null;
		if (_spriteId < 0 || _spriteId >= collection.spriteDefinitions.Length) return null;
		return collection.spriteDefinitions[_spriteId];
	}

	public void SetSprite(int newSpriteId) {
		SetSprite(collection, newSpriteId);
	}

	public bool SetSprite(string spriteName) {
		return SetSprite(collection, spriteName);
	}

	// Looks the name up in the collection; an unknown name leaves the sprite as it was.
	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName) {
		int id = newCollection == null ? -1 : newCollection.GetSpriteIdByName(spriteName, -1);
		if (id >= 0) SetSprite(newCollection, id);
		return id >= 0;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId) {
		bool changed = newCollection != collection || newSpriteId != _spriteId;
		collection = newCollection;
		_spriteId = newSpriteId;
		if (changed && SpriteChanged != null) SpriteChanged(this);
	}

	// Rebuilding the mesh has nothing to do, as nothing is drawn.
	public void Build() {
	}
}
