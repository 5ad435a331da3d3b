/*
 * Packs one building texture into slabs of the parent packer's atlases, a step at a time as Tick
 * is called. The constructor stores the first callback and acquires both asset holders. Process
 * then reserves a slab in an atlas for each divided mesh of the base asset and requests a capture
 * into it. It waits for every capture and a few frames before setting sprite. Finish releases the
 * holders; more callbacks can be gathered through Add.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using President;
using President.Assets;

namespace President.SpritePacker{

public class PackingContext{

	static Logger logger = new Logger("president.sprite_packer.packing_context");

	public PackingContext(SlabPacker parent,AssetLocation location,AssetHolder baseHolder,AssetHolder spriteHolder,Action<SlabbedSpriteHolder> callback){
		this.parent = parent;
		this.location = location;
		m_baseHolder = baseHolder;
		m_spriteHolder = spriteHolder;
		Add (callback);

		//assetの寿命はpacking contextが持つ。prepare後は生存期間が決まっているので
		// callbackの中でassetが破棄されることはあり得ないので、安全に破棄できる。
		m_baseHolder.Acquire ("packing");
		m_spriteHolder.Acquire ("packing");
		// The as casts give null when a holder's asset is of another type.
		m_baseAsset = m_baseHolder.asset as BuildingBaseAsset;
		m_materialAsset  = m_spriteHolder.asset as BuildingMaterialAsset;
	}

	// input
	public SlabPacker parent{get;private set;}
	// result
	public SlabbedSpriteHolder sprite{get;private set;}



	AssetHolder m_spriteHolder;
	AssetHolder m_baseHolder;

	public AssetLocation location;

	BuildingMaterialAsset m_materialAsset;
	BuildingBaseAsset m_baseAsset;

	
	IEnumerator m_enumerator;

	public List<Action<SlabbedSpriteHolder>> callbacks = new List<Action<SlabbedSpriteHolder>>();

	/// <summary>
	/// Clearing the fields means a second Finish releases nothing more.
	/// </summary>
	public void Finish(){
		if(m_spriteHolder != null)
			m_spriteHolder.RequestRelease ("packing");
		m_spriteHolder = null;
		if(m_baseHolder != null)
			m_baseHolder.RequestRelease ("packing");
		m_baseHolder = null;
	}

	public void Add(Action<SlabbedSpriteHolder> callback){
		callbacks.Add(callback);
	}

	public bool isFinished{get;private set;}

	/// <summary>
	/// The first Tick only creates the enumerator, and each later Tick advances it one step. The
	/// step where it ends sets isFinished; an early error exit also ends it, leaving sprite null.
	/// </summary>
	public void Tick(){
		if(m_enumerator == null && !isFinished){
			m_enumerator = Process();
		}else if(!isFinished){
			if(!m_enumerator.MoveNext()){
				isFinished = true;
			}
		}
	}

	IEnumerator Process(){
		if(m_spriteHolder == null || m_spriteHolder.asset == null){
			logger.Error("null");
			yield break;
		}
		var sprite = m_materialAsset.texture;
		{
			var lastFrame = Time.frameCount;
			// Loops while frameCount is at most lastFrame+2, so it resumes no sooner than three
			// frames later.
			while (lastFrame + 2 >= Time.frameCount) {
				yield return 0;
			}
		}

		if(sprite == null){
			logger.Error("null");
			yield break;
		}
		var ret = new SlabbedSpriteHolder(location);
		var slabs = new List<Slab>();
		float from = 0;
		var rect = new Rect(0,0,sprite.width,sprite.height);
		int waitings = 0;
		for(int i=0; i<m_baseAsset.devidedMeshes.Length; i++){
			var mesh = m_baseAsset.devidedMeshes[i];
			var uvRectInSprite = mesh.uvRectInSprite;
			var pixelRectInSprite = rect.Denormalize(uvRectInSprite);
			// Rounds up so partial pixel rows are covered: a height of 63.2 px needs a 64-row
			// slab.
			int height = (int)Mathf.Ceil(pixelRectInSprite.height);
			Slab slab = null;
			do{
				// Takes a slab of that height from the first atlas that has room. If none has
				// room, Expand grows the pool and the search repeats until Expand returns false.
				slab = parent.atlases.Select(x=>x.CreateSlab(height)).Where(x=>x != null).FirstOrDefault();
			}while(slab == null && parent.Expand());
			if(slab == null){
				logger.Error("no slab available");
				yield break;
			}
			slabs.Add(slab);
			int width = Mathf.Min(sprite.width-i*SlabPacker.SlabWidth,SlabPacker.SlabWidth);

			slab.rectInSprite = uvRectInSprite;

			// Counts captures in flight; each capture's completion callback decrements it, and the
			// loop below waits for zero.
			waitings++;
			SingletonBehaviour<SlabCapture>.Instance.RequestCapture(sprite,slab,()=>{
				waitings--;
			});
			ret.Add(slab);
			from += width;
			// Yields after each mesh, so one Tick reserves at most one slab.
			yield return 0;
		}
		while(waitings>0){
			yield return 0;
		}
		{
			var lastFrame = Time.frameCount;
			// 誰かがGPUからread backしてて、書き込みが待たされてると、
			// read back中にS3TC書き込んじゃって死ぬことがある
			while (lastFrame + 2 >= Time.frameCount) {
				yield return 0;
			}
		}
		// done
		this.sprite = ret;
	}
}

}
