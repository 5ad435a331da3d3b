/*
 * Names a sprite by collection type and name, and knows how to load and apply it. Types held by
 * SpriteCollectionHolder (UI, language, PvP language, logo, passive-skill icon) use tk2d
 * collections assigned in the scene and need no loading. The other types map to texture bundles
 * that AssetLoader loads, and Apply wraps the loaded texture in a new one-sprite tk2d collection.
 * Equality compares name and type, while the hash uses the name alone.
 */
using UnityEngine;
using System;

using President;
using President.Models.Defs;

namespace President{
	public class SpriteCollectionHolder : SingletonBehaviour<SpriteCollectionHolder> {
		/// <summary>
		/// Five members come from scene collections through Resolve; the other seven are loaded
		/// from texture bundles through location.
		/// </summary>
		public enum Type {
			UI_IMAGES,
			BUILDING_IMAGES,
			SPECIALIST_ICONS,
			ITEM_IMAGES,
			LANGUAGE_IMAGES,
			COMMON_IMAGES,
			SPECIALIST_IMAGES,
			SPECIALIST_BG_IMAGES,
			RATE_IMAGES,
			PVP_LANGUAGE_IMAGES,
			LOGO_IMAGES,
			PASSIVESKILL_ICON,
		}
		[SerializeField]
		private tk2dSpriteCollectionData m_uiImages;
		[SerializeField]
		private tk2dSpriteCollectionData m_languageImages;
		[SerializeField]
		private tk2dSpriteCollectionData m_pvpLanguageImages;
		[SerializeField]
		private tk2dSpriteCollectionData m_logoImages;
		[SerializeField]
		private tk2dSpriteCollectionData m_uiMenuImages;

		/// <summary>
		/// Only the five scene-backed types resolve. PASSIVESKILL_ICON maps to m_uiMenuImages.
		/// </summary>
		public tk2dSpriteCollectionData Resolve(Type type){
			switch(type){
			case Type.LANGUAGE_IMAGES:
				return m_languageImages;
			case Type.PVP_LANGUAGE_IMAGES:
				return m_pvpLanguageImages;
			case Type.LOGO_IMAGES:
				return m_logoImages;
			case Type.PASSIVESKILL_ICON:
				return m_uiMenuImages;
			default:{
					// UI_IMAGES reaches the default branch; every other type not listed throws
					// InvalidOperationException.
					if(type == Type.UI_IMAGES)
						return m_uiImages;
					else
						throw new InvalidOperationException();
				}
			}
		}
	}

	public class SpriteRepresentation {

		static Logger logger = new Logger("president.sprite_representation");

		public string sprite;
		public SpriteCollectionHolder.Type type;
		public LoadingPriority priority;

		/// <summary>
		/// Private, so instances come from CreateWith or the named factories; priority defaults to
		/// MIDDLE.
		/// </summary>
		private SpriteRepresentation(SpriteCollectionHolder.Type type,string sprite,LoadingPriority priority = LoadingPriority.MIDDLE){
			this.type = type;
			this.sprite = sprite;
			this.priority = priority;
		}

		public override bool Equals (object obj)
		{
			if(obj is SpriteRepresentation){
				var sr = obj as SpriteRepresentation;
				// priority is not compared, so two requests that differ only in priority are
				// equal.
				return sprite == sr.sprite && type == sr.type;
			}
			return false;
		}

		public override int GetHashCode (){
			// Hashing the name alone agrees with Equals, because equal objects share a name.
			return sprite.GetHashCode();
		}

		/// <summary>
		/// Bundle name per loadable type: Item("x") gives TextureBundle("ItemIcon","x",VERY_HIGH).
		/// Scene-backed types give null.
		/// </summary>
		public AssetLocation location{get{
				switch(type){
				case SpriteCollectionHolder.Type.BUILDING_IMAGES:
					return AssetLocation.TextureBundle("BuildingIcon",sprite,priority);
				case SpriteCollectionHolder.Type.SPECIALIST_ICONS:
					return AssetLocation.TextureBundle("StaffIcon",sprite,priority);
				case SpriteCollectionHolder.Type.ITEM_IMAGES:
					return AssetLocation.TextureBundle("ItemIcon",sprite,priority);
				case SpriteCollectionHolder.Type.COMMON_IMAGES:
					return AssetLocation.TextureBundle("CommonImage",sprite,priority);
				case SpriteCollectionHolder.Type.SPECIALIST_IMAGES:
					return AssetLocation.TextureBundle("StaffFull",sprite,priority);
				case SpriteCollectionHolder.Type.SPECIALIST_BG_IMAGES:
					return AssetLocation.TextureBundle("StaffBG",sprite,priority);
				case SpriteCollectionHolder.Type.RATE_IMAGES:
					return AssetLocation.TextureBundle("RateIcon",sprite,priority);
				default:
					return null;
				}
			}
		}

		public override string ToString (){
			return string.Format ("{0} : {1}",sprite,type);
		}

		/// <summary>
		/// All named factories route here; only Specialist and Rate (HIGH) and Item (VERY_HIGH)
		/// change the default priority.
		/// </summary>
		public static SpriteRepresentation CreateWith(SpriteCollectionHolder.Type type,string name,LoadingPriority priority = LoadingPriority.MIDDLE){
			return new SpriteRepresentation(type,name,priority);
		}


		public static SpriteRepresentation UI(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.UI_IMAGES,sprite);
		}

		public static SpriteRepresentation Logo(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.LOGO_IMAGES,sprite);
		}
		
		public static SpriteRepresentation Language(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.LANGUAGE_IMAGES,sprite);
		}

		public static SpriteRepresentation PvPLanguage(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.PVP_LANGUAGE_IMAGES,sprite);
		}


		public static SpriteRepresentation Building(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.BUILDING_IMAGES,sprite);
		}

		public static SpriteRepresentation Specialist(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.SPECIALIST_ICONS,sprite,LoadingPriority.HIGH);
		}

		public static SpriteRepresentation Item(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.ITEM_IMAGES,sprite,LoadingPriority.VERY_HIGH);
		}

		public static SpriteRepresentation Common(string sprite){
			return CreateWith (SpriteCollectionHolder.Type.COMMON_IMAGES,sprite);
		}

		public static SpriteRepresentation SpecialistFull(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.SPECIALIST_IMAGES,sprite);
		}

		public static SpriteRepresentation SpecialistBG(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.SPECIALIST_BG_IMAGES,sprite);
		}

		public static SpriteRepresentation PassiveSkillIcon(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.PASSIVESKILL_ICON,sprite);
		}


		public static SpriteRepresentation Rate(string sprite){
			return CreateWith(SpriteCollectionHolder.Type.RATE_IMAGES,sprite,LoadingPriority.HIGH);
		}

		/// <summary>
		/// Scene-backed types call onComplete at once with AssetHolder.NULL. The other types hand
		/// location and onComplete to AssetLoader.
		/// </summary>
		public void Load(Action<AssetHolder> onComplete){
			switch(type){
			case SpriteCollectionHolder.Type.UI_IMAGES:
				onComplete (AssetHolder.NULL);
				return;
			case SpriteCollectionHolder.Type.PVP_LANGUAGE_IMAGES:
				onComplete (AssetHolder.NULL);
				return;
			case SpriteCollectionHolder.Type.LANGUAGE_IMAGES:
				onComplete (AssetHolder.NULL);
				return;
			case SpriteCollectionHolder.Type.LOGO_IMAGES:
				onComplete (AssetHolder.NULL);
				return;
			case SpriteCollectionHolder.Type.PASSIVESKILL_ICON:
				onComplete (AssetHolder.NULL);
				return;
			default:
				SingletonBehaviour<AssetLoader>.Instance.LoadAsset(location,onComplete);
				break;
			}
		}

		/// <summary>
		/// Meant for scene-backed types: a loadable type given AssetHolder.NULL leaves the sprite
		/// unchanged.
		/// </summary>
		public void Apply(tk2dSprite sprite){
			Apply (AssetHolder.NULL, sprite);
		}

		/// <summary>
		/// Pass the holder that Load delivered. Scene-backed types ignore holder and set the sprite
		/// from their scene collection by name.
		/// </summary>
		public void Apply(AssetHolder holder,tk2dSprite sprite,bool monochrome=false){
			switch(type){
			case SpriteCollectionHolder.Type.UI_IMAGES:
			case SpriteCollectionHolder.Type.PVP_LANGUAGE_IMAGES:
			case SpriteCollectionHolder.Type.LANGUAGE_IMAGES:
			case SpriteCollectionHolder.Type.LOGO_IMAGES:
			case SpriteCollectionHolder.Type.PASSIVESKILL_ICON:
				sprite.SetSprite(SpriteCollectionHolder.Instance.Resolve(type),this.sprite);
				sprite.Build();
				break;
			default:
				// A null or NULL holder does nothing for loadable types.
				if(holder != null && holder != AssetHolder.NULL){
					var texture = holder.asset as Texture2D;
					// One sprite covering the whole texture, anchored at (width/2, height); a
					// 128x64 texture gives (64, 64).
					var col = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(texture,tk2dSpriteCollectionSize.Default(),new Rect(0,0,texture.width,texture.height),new Vector2(texture.width/2,texture.height));
					// monochrome selects the GUISpriteMonochrome shader instead of GUISprite.
					col.material.shader = Shader.Find(monochrome ? "President/GUISpriteMonochrome" : "President/GUISprite");
					// Looks up the new collection's single sprite by the name "Unnamed".
					sprite.SetSprite(col,"Unnamed");
					sprite.Build();
					// The generated collection's object lives until the holder unloads. Unity's
					// overloaded bool check skips an object that has already been destroyed.
					holder.OnUnload += ()=>{
						if(col)
							GameObject.Destroy(col.gameObject);
					};
				}
				break;
			}
		}
	}
}
