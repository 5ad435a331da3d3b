/*
 * Wraps its object, when enabled, in a new parent that takes over its local transform. It moves
 * the fitting work to a tk2dSpriteGuideRuntime on that parent and then removes itself.
 */
using UnityEngine;

namespace President {
    public class tk2dSpriteGuide : MonoBehaviour {
        [SerializeField]
        Vector2 m_size=new Vector2(10, 10);

        void OnEnable() {
            var parent=new GameObject("sprite guide");

            parent.transform.parent=transform.parent;
            parent.transform.localPosition=transform.localPosition;
            parent.transform.localScale=transform.localScale;
            parent.transform.localRotation=transform.localRotation;

            transform.parent=parent.transform;
            transform.localScale=Vector3.one;
            transform.localPosition=Vector3.zero;
            transform.localRotation=Quaternion.identity;
            enabled=false;
            // The parent is inactive while the runtime is added, so its Awake waits until SetSize
            // has given it the size.
            parent.SetActive(false);
            var runtime=parent.AddComponent<tk2dSpriteGuideRuntime>();
            runtime.SetSize(m_size);
            parent.SetActive(true);
            Destroy(this);
        }

        void OnDrawGizmos() {
            // Draws the target box in the object's own space.
            Gizmos.matrix=transform.localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, m_size);
        }
    }
}
