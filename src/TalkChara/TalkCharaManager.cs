/*
 * Keeps every registered talk character parented under this object. Each LateUpdate it places the
 * managed ones in front of this object's camera from their stored normalized position, applies
 * their scale and turns them to their side.
 */
using System.Collections.Generic;
using UnityEngine;

namespace President.TalkChara {
    public class TalkCharaManager : SingletonBehaviour<TalkCharaManager> {
        List<Character> m_characters = new List<Character>();

        public void Add(Character character) {
            character.transform.parent = transform;
            m_characters.Add(character);
        }

        public void Remove(Character character) {
            m_characters.Remove(character);
        }

        void LateUpdate() {
            foreach (var chara in m_characters) {
                if (null == chara) {
                    continue;
                }

                if (!chara.IsManagedPosition) {
                    continue;
                }

                var depth = (camera.nearClipPlane + camera.farClipPlane) * 0.5f;
                // Maps positions from -1..1 to viewport 0..1 at a depth halfway between the clip
                // planes; for example (-1, 0) becomes (0, 0.5), the left edge at mid height.
                var pos = new Vector3(chara.position.x * 0.5f + 0.5f, chara.position.y * 0.5f + 0.5f, depth);

                chara.transform.position = camera.ViewportToWorldPoint(pos);
                chara.transform.localScale = Vector3.one * chara.scale;

                chara.ApplyDirection();
            }
        }
    }
}
