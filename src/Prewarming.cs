/*
 * Fills PrefabCache pools and starts resource loads when this behaviour wakes. For each entry it
 * acquires count instances and deactivates each one. Only after all of them are held does it
 * release them and parent them under this object, since acquiring and releasing one at a time
 * would reuse a single instance. Each resource path gets an asynchronous load request whose result
 * is not kept.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President
{
    public class Prewarming : MonoBehaviour
    {        
        private void Awake()
        {
            PrewarmPrefab();
            PrewarmResources();
        }

        void PrewarmResources()
        {
            foreach (var path in m_resources)
            {
                Resources.LoadAsync(path);
            }
        }

        void PrewarmPrefab()
        {
            foreach (var entry in m_prewarmings)
            {
                var temps = new List<Object>();
                
                for (int i = 0; i < entry.count; i++)
                {
                    var obj = Singleton<PrefabCache>.Instance.AcquireAsPrewarm(entry.prefab);
                    temps.Add(obj);
                    (obj as GameObject).SetActive(false);
                }

                // Releases happen only after all acquisitions, so the pool ends up holding count
                // separate instances.
                foreach (var obj in temps)
                {
                    Singleton<PrefabCache>.Instance.Release(obj);
                    (obj as GameObject).transform.parent = transform;
                }
            }
        }

        [SerializeField]
        List<PrewarmingEntry> m_prewarmings;

        [SerializeField]
        List<string> m_resources;
    }

    [System.Serializable]
    public class PrewarmingEntry
    {
        public GameObject prefab;
        public int count;
    }
}
