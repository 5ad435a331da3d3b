/*
 * Shows a transparent placeholder on a tk2dSprite and loads the real sprite only while it is
 * visible. It releases the loaded holder when the sprite becomes invisible, gets a new
 * representation or is destroyed. SetSprite stores the wanted representation. TryLoad then starts
 * a coroutine that waits the optional delay and calls Load. The completion callback applies the
 * holder only if no later load has started and the representation still matches; otherwise it
 * releases the holder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using tk2dRuntime;
using UnityEngine;

namespace President {
    public class tk2dAssetBundleSetter : MonoBehaviour {
        [HideInInspector]
        public bool monochrome;
        [HideInInspector]
        public float delay;

        public bool dontUnload {
            get {
                return m_dontUnload;
            }
            set {
                m_dontUnload=value;
                // Turning this on marks the sprite visible and starts a load at once, so a pinned
                // sprite loads before Unity reports it visible. Turning it off does not unload
                // anything.
                if (m_dontUnload) OnBecameVisible();
            }
        }
        /// <summary>
        /// returns a single transparent tile as the base tile for the sprite
        /// </summary>
        public static tk2dSpriteCollectionData NullSprite {
            get {
                // Built once and shared by every setter: a 4x4 all-transparent white texture is
                // turned into a one-sprite collection.
                if (s_nullSprite==null) {
                    const int px=4;
                    const int border=0;
                    var tex=new Texture2D(px, px);
					{
                        var pixels=new Color[px*px];
                        for (int i=0; i<pixels.Length; ++i) pixels[i]=new Color(1, 1, 1, 0);
                        tex.SetPixels(pixels);
                        tex.Apply(true, true);
					}
                    s_nullSprite=SpriteCollectionGenerator.CreateFromTexture(tex, tk2dSpriteCollectionSize.Default(), new Rect(0, 0, px-(border*2), px-(border*2)), Vector2.zero);
                    s_nullSprite.material.shader=Shader.Find("President/GUISprite");
                }
                return s_nullSprite;
            }
        }

        private static tk2dSpriteCollectionData s_nullSprite;

        private bool m_dontUnload;
        /// <summary>
        /// Incremented on each load start; a completion whose captured value differs is stale and
        /// gets released.
        /// </summary>
        private int m_context;
        private AssetHolder m_holder;
        private SpriteRepresentation m_rep;
        private bool m_visible;

        void Awake() {
            SetInvisible();
        }

        private void SetInvisible() {
            GetComponent<tk2dSprite>().SetSprite(NullSprite, "Unnamed");
        }

        private void OnBecameVisible() {
            m_visible=true;
            TryLoad();
        }
        
        void OnBecameInvisible() {
            // With dontUnload set, the loaded sprite stays and any pending load keeps running.
            if (!dontUnload) {
                StopAllCoroutines();
                m_visible=false;
                DiscardHolder();
            }
        }

        private void TryLoad() {
            // Loads only when visible, a representation is set and nothing is held yet. SetSprite
            // clears m_holder through DiscardHolder first, so a new representation can load.
            if (!m_visible || m_rep==null || m_holder!=null) return;
            SetInvisible();
            StopAllCoroutines();
            StartCoroutine(_TryLoad(m_rep, ++m_context));
        }

        private IEnumerator _TryLoad(SpriteRepresentation rep, int context) {
            if (delay>0) yield return new WaitForSeconds(delay);
            rep.Load(OnCompleteLoad(rep, context));
        }

        public void SetSprite(SpriteRepresentation rep) {
            // Passing the current representation again is a no-op and keeps the loaded holder.
            if (rep.Equals(m_rep)) return;
            m_rep=rep;
            DiscardHolder();
            TryLoad();
        }

        private Action<AssetHolder> OnCompleteLoad(SpriteRepresentation rep, int context) {
            return delegate(AssetHolder holder) {
                // The bool test on this catches a destroyed component, because Unity overrides
                // that conversion. A stale or unwanted holder is released instead of being kept.
                if (context==m_context && this && m_rep.Equals(rep)) {
                    using(new LoggingContext(this)) {
                        m_holder=holder;
                        rep.Apply(m_holder, GetComponent<tk2dSprite>(), monochrome);
                    }
				} else {
                    holder.RequestRelease("default");
                }
            };
        }

        private void DiscardHolder() {
            if (m_holder!=null) {
                m_holder.RequestRelease("default");
                m_holder=null;
            }

        }

        void OnDestroy() {
            DiscardHolder();
        }
    }
}
