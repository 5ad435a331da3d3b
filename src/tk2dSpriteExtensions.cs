/*
 * Attaches a tk2dAssetBundleSetter to the sprite or reuses the existing one, copies the options
 * onto it and hands it the representation.
 */
using System;
using tk2dRuntime;
using UnityEngine;

namespace President {
    static class tk2dSpriteExtensions {
		static Logger logger=new Logger("president.tk2d_sprite_extensions");

        public static void SetSprite(this tk2dSprite sprite, SpriteRepresentation rep, bool monochrome=false, float delay=0, bool dontUnload=false) {
            if (sprite==null) {
                using(new LoggingContext(sprite)) {
					logger.Error("sprite is null");
				}
                return;
			}

            tk2dAssetBundleSetter setter=null;
            setter=sprite.GetComponent<tk2dAssetBundleSetter>();
            if (!setter) setter=sprite.gameObject.AddComponent<tk2dAssetBundleSetter>();

            setter.delay=delay;
            setter.monochrome=monochrome;
            setter.dontUnload=dontUnload;
            // A null representation or an empty sprite name only updates the options; the sprite
            // set earlier stays.
            if (rep!=null && !String.IsNullOrEmpty(rep.sprite)) {
                setter.SetSprite(rep);
            }
        }
    }
}
