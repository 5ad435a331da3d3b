/*
 * Holds an on-demand instance of one prefab, taken from PrefabCache and given back to it as the
 * holder is toggled. SetActive acts only when the flag changes. Turning it on acquires an
 * instance, activates its GameObject and runs the initializer. Turning it off moves the object
 * under the cache's invalidObjectRoot, deactivates it, releases it and runs the optional disposer.
 * SafeSetActive lets callers toggle a holder that may be null.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

namespace President
{
    public abstract class PrefabHolder
    {
        public abstract bool isActive { get; }
        public abstract void SetActive(bool flag);
    }

    public static class PrefabHolderExtensions
    {
        public static void SafeSetActive(this PrefabHolder holder, bool flag)
        {
            if (holder == null)
            {
                return;
            }

            holder.SetActive(flag);
        }
    }

    public class PrefabHolder<T> : PrefabHolder where T : Object
    {
        Action<T> m_initializer;
        Action<T> m_disposer;
        /// <summary>
        /// Last flag passed to SetActive; repeated calls with the same flag do nothing.
        /// </summary>
        bool m_lastFlag;
        Object m_prefab;
        Object m_instance;

        public PrefabHolder(Object prefab, Action<T> initializer, Action<T> disposer = null)
        {
            m_prefab = prefab;
            m_initializer = initializer;
            m_disposer = disposer;
        }

        public T instance { get { return m_instance as T; } }

        /// <summary>
        /// True only between an on transition and the next off transition.
        /// </summary>
        public override bool isActive { get { return m_instance != null; } }

        public override void SetActive(bool flag)
        {
            if (flag && !m_lastFlag)
            {
                m_instance = Singleton<PrefabCache>.Instance.Acquire(m_prefab);
                _SetActive(true);
                // The initializer runs after activation, so it sees an active object.
                m_initializer(m_instance as T);
            }
            else if (!flag && m_lastFlag)
            {
                // Reparents the object before releasing it, so the pooled object leaves its
                // current hierarchy.
                GetGameObject().transform.parent = Singleton<PrefabCache>.Instance.invalidObjectRoot;
                _SetActive(false);
                Singleton<PrefabCache>.Instance.Release(m_instance);

                if (m_disposer != null)
                {
                    // The disposer still receives the instance, even though it is already back in
                    // the pool at this point.
                    m_disposer(m_instance as T);
                }

                m_instance = null;
            }

            m_lastFlag = flag;
        }

        GameObject GetGameObject() 
        {
            if (m_instance is GameObject)
            {
                return m_instance as GameObject;
            }
            else if (m_instance is Component)
            {
                return (m_instance as Component).gameObject;
            }

            return null;
        }

        /// <summary>
        /// Searches from the held instance's transform, and returns null when no instance is held.
        /// </summary>
        public Transform FindChild(string path)
        {
            if (m_instance is Component)
            {
                return (m_instance as Component).transform.FindChild(path);
            }
            else if (m_instance is GameObject)
            {
                return (m_instance as GameObject).transform.FindChild(path);
            }

            return null;
        }
        
        void _SetActive(bool flag)
        {
            GetGameObject().SetActive(flag);
        }
    }
}
