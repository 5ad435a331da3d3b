/*
 * A band of rows from..to, both inclusive, inside a SlabUnit's column of the atlas. It gives its
 * pixel rect and a flipped normalized rect, can split itself, and records the holder that uses it.
 */
using UnityEngine;
using President;

namespace President.SpritePacker{
public class Slab{

	public Material material{get{return parent.material;}}
	public Rect atlasRectInPixel{get{
			return new Rect(parent.from,from,parent.to-parent.from,size);
		}}

	public Slab(SlabUnit parent,int from,int to){
		this.parent = parent;
		this.from = from;
		this.to = to;
	}

	/// <summary>
	/// Cached on first read; parent, from and to are set only by the constructor, so the cache
	/// stays valid.
	/// </summary>
	Rect? m_rect;
	public Rect rect{get{
			if(!m_rect.HasValue){
				m_rect = GetRect();
			}
			return m_rect.Value;
		}}
	private Rect GetRect(){
		var rect = new Rect(0,0,1,1);
		// Column bounds come from the parent unit and row bounds from this slab, each divided by
		// AtlasSize to get 0..1.
		var sub = new Rect((float)parent.from/SlabPacker.AtlasSize,(float)from/SlabPacker.AtlasSize,
		                   (float)(parent.to-parent.from)/SlabPacker.AtlasSize,
		                   (float)size/SlabPacker.AtlasSize);
		return rect.VFlip(sub);
	}

	public SlabUnit parent{get;private set;}

	// unit内でのfrom to
	public int from{get;private set;}
	public int to{get;private set;}

	public Rect rectInSprite;

	public SlabbedSpriteHolder user{get;private set;}

	public RenderTexture atlas{get{return parent.parent.texture;}}
	/// <summary>
	/// Both ends are inclusive: rows 10 to 19 give size 10.
	/// </summary>
	public int size{get{return to-from+1;}}

	public bool isEmpty{get{return user == null;}}

	public STuple<Slab,Slab> Devide(int height){
		// Devide(4) on rows 10..19 gives 10..13 and 14..19.
		return STuple.Create(new Slab(parent,from,from+height-1),new Slab(parent,from+height,to));
	}

	public void Acquire(SlabbedSpriteHolder holder){
		this.user = holder;
	}

	/// <summary>
	/// The parent unit takes the slab back; user is not cleared here.
	/// </summary>
	public void Release(){
		parent.ReleaseSlab(this);
	}
}

}
