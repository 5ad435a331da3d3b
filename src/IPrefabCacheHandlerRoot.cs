/*
 * Contract that pairs OnAcquire and OnRelease callbacks for prefab cache roots.
 */
using UnityEngine;

namespace President {
    public interface IPrefabCacheHandlerRoot {
        void OnAcquire();
        void OnRelease();
    }
}
