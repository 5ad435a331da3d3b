/*
 * Contract with a single OnRelease callback, used when the prefab cache releases an object.
 */
using UnityEngine;

namespace President {
    public interface IPrefabCacheHandler {
        void OnRelease();
    }
}
