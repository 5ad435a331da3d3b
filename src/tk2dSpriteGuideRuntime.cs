/*
 * Scales and offsets the child tk2dBaseSprite so its bounds fit a box of m_size. It refits
 * whenever the sprite raises SpriteChanged, but only when the collection or sprite id differs from
 * the last one fitted.
 */
#define LOG_ENABLED
using UnityEngine;

namespace President {
    public class tk2dSpriteGuideRuntime : MonoBehaviour {
        [SerializeField]
        Vector2 m_size;

        void Awake() {
            m_sprite=GetComponentInChildren<tk2dBaseSprite>();
            m_sprite.SpriteChanged+=Rescale;
            Rescale(m_sprite);
        }

        public void SetSize(Vector2 v) {
            m_size=v;
        }

        int m_lastSpriteId;
        tk2dSpriteCollectionData m_lastCollection;
        tk2dBaseSprite m_sprite;
        void Rescale(tk2dBaseSprite sprite) {
            try {
                if (m_sprite.Collection!=m_lastCollection || m_sprite.spriteId!=m_lastSpriteId) {
                    m_lastCollection=m_sprite.Collection;
                    m_lastSpriteId=m_sprite.spriteId;

                    var spriteDef=m_sprite.GetCurrentSpriteDef();
                    if (spriteDef==null) return;

                    var maxCorner=spriteDef.boundsData[1];
                    var minCorner=spriteDef.boundsData[0];
                    // The smaller ratio keeps the aspect. For example, a 10x10 box with
                    // boundsData[1] of (5, 2) gives min(2, 5) = 2.
                    var newscale=Mathf.Min(m_size.x/maxCorner.x, m_size.y/maxCorner.y);
                    // Unhooked while scale is set, so a change raised by that assignment does not
                    // re-enter Rescale.
                    m_sprite.SpriteChanged-=Rescale;
                    m_sprite.scale=new Vector3(newscale, newscale, 1);
                    m_sprite.SpriteChanged+=Rescale;
                    // Moves the sprite by the scaled boundsData[0], negated.
                    m_sprite.transform.localPosition=-minCorner*newscale;
                }
            } catch(System.Exception e) {
                Debug.LogError(e);
            }
        }

        void OnDrawGizmos() {
            Gizmos.matrix=transform.localToWorldMatrix;
            Gizmos.color=Color.blue;
            Gizmos.DrawWireCube(Vector3.zero, new Vector3(m_size.x, m_size.y, 100));
        }

        void OnDestroy() {
            // Unity's null test skips unhooking if the sprite was destroyed first.
            if (m_sprite) {
                m_sprite.SpriteChanged-=Rescale;
            }
        }
    }
}
