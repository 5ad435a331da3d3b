/*
 * Pools prefab instances, keyed by Unity instance id. Acquire resolves a GameObject or component
 * request to its GameObject prefab, reuses a queued instance that still exists or instantiates a
 * new one, and places it at the given position and rotation. It also records which prefab the
 * instance came from. Release runs the cache handlers' OnRelease and, if the instance was
 * recorded, puts it back in its prefab's queue. The two dictionaries must stay in step: an
 * instance is listed in m_instanceToPrefab only while it is handed out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace President
{
    public class PrefabCache : Singleton<PrefabCache>
    {
        /// <summary>
        /// Maps the id of each handed-out instance to its source prefab, which Release uses to find
        /// the right queue.
        /// </summary>
        Dictionary<int, Object> m_instanceToPrefab = new Dictionary<int, Object>();
        /// <summary>
        /// Idle instances per prefab id; a queue is created the first time its prefab is acquired.
        /// </summary>
        Dictionary<int, Queue<Object>> m_instanceQueues = new Dictionary<int, Queue<Object>>();
        public Transform invalidObjectRoot;
        static Logger logger = new Logger("assets");

        public Object AcquireAsPrewarm(Object prefab)
        {
            // Acquires the instance with default position and rotation values.
            return Acquire(prefab, default(Vector3), default(Quaternion), true);
        }

        Object Setup(Object obj)
        {
            // Only a requested component that implements IPrefabCacheHandlerRoot receives
            // OnAcquire. GameObject requests never pass through here.
            if (obj is IPrefabCacheHandlerRoot)
            {
                (obj as IPrefabCacheHandlerRoot).OnAcquire();
            }

            return obj;
        }

        public Object Acquire (Object prefab, Vector3 pos = default(Vector3), Quaternion rot = default(Quaternion), bool prewarm = false)
        {
            var request = prefab;

            // Turns the key into the GameObject, so a component request and a request for its
            // GameObject share one queue.
            if (prefab is GameObject) {
                prefab = prefab as GameObject;
            } else {
                prefab = (prefab as Component).gameObject;
            }

            var instanceId = prefab.GetInstanceID ();
            Queue<Object> queue = null;

            if (!m_instanceQueues.TryGetValue (instanceId, out queue))
            {
                queue = new Queue<Object> ();
                m_instanceQueues [instanceId] = queue;
            }

            // Drops queued instances that Unity has destroyed (they test false), so a destroyed
            // object is never handed out.
            while (queue.Count > 0 && !queue.Peek ())
            {
                queue.Dequeue ();
            }

            if (queue.Count > 0) {
                var obj = SetupObject (queue.Dequeue(), pos, rot);
                m_instanceToPrefab [obj.GetInstanceID ()] = prefab;

                if (request is GameObject) {
                    return obj;
                } else {
                    // For a component request, returns the component of the same type on the
                    // instance, after running its OnAcquire hook.
                    return Setup((obj as GameObject).GetComponent(request.GetType()));
                }
            }
            else
            {
                // The pool is empty, so a fresh copy of the GameObject prefab is instantiated.
                var obj = SetupObject (Object.Instantiate (prefab), pos, rot);
                m_instanceToPrefab [obj.GetInstanceID ()] = prefab;

                if (request is GameObject) {
                    return obj;
                } else {
                    return Setup((obj as GameObject).GetComponent(request.GetType()));
                }
            }

        }

        Object SetupObject (Object obj, Vector3 pos, Quaternion rot)
        {
            Transform t = null;

            if (obj is GameObject) {
                t = (obj as GameObject).transform;
            } else if (obj is Component) {
                t = (obj as Component).transform;
            }

            if (t) {
                t.position = pos;
                t.rotation = rot;
            }

            return obj;
        }

        public bool Release (Object instance)
        {
            var request = instance;

            if (instance is Component) {
                instance = (instance as Component).gameObject;
            }

            // A root handler gets a single OnRelease call. Otherwise every IPrefabCacheHandler in
            // the hierarchy, including those on inactive children, is notified.
            if (request is IPrefabCacheHandlerRoot)
            {
                (request as IPrefabCacheHandlerRoot).OnRelease();
            }
            else
            {
                var handlers = (instance as GameObject).GetComponentsInChildren(typeof(IPrefabCacheHandler), true).Cast<IPrefabCacheHandler>();
                foreach (var handler in handlers)
                {
                    handler.OnRelease();
                }
            }

            // An instance never acquired here, or already released, returns false and is not
            // queued, so a second release cannot enqueue the same object twice.
            if (m_instanceToPrefab.ContainsKey(instance.GetInstanceID())) {
                var prefab = m_instanceToPrefab [instance.GetInstanceID ()];
                m_instanceQueues [prefab.GetInstanceID ()].Enqueue (instance);
                m_instanceToPrefab.Remove (instance.GetInstanceID());
                return true;
            }

            return false;
        }
    }
}
