/*
 * Keeps a priority list of balloon PrefabHolders for one building and shows only the
 * highest-priority one. Adding or removing hides all, re-sorts and activates the head, unless the
 * Locker is locked. Locking hides every balloon and unlocking shows the head again. Adds and
 * removes are ignored once the handler is invalidated.
 */
namespace President.Grid
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    public class BalloonController : BuildingHandler, ILockable
    {
        private Locker m_lock;
        List<CTuple<int, PrefabHolder>> m_objects = new List<CTuple<int, PrefabHolder>>();


        public void AddBalloon(PrefabHolder obj, int priority)
        {
            if(invalidated)
            {
                return;
            }

            m_objects.Add(new CTuple<int, PrefabHolder>(priority, obj));
            if(!locker.isLocked)
            {
                SetActiveFirst();
            }
        }

        public void RemoveBalloon(PrefabHolder obj)
        {
            if(invalidated)
            {
                return;
            }

            // Every entry holding this PrefabHolder is hidden and removed, including copies added
            // with different priorities. ToList comes first so the list is not changed while the
            // Where is still enumerating it.
            var match = m_objects.Where(o => o.second == obj).ToList();

            foreach(var o in match)
            {
                o.second.SetActive(false);
                m_objects.Remove(o);
            }

            if(!locker.isLocked)
            {
                SetActiveFirst();
            }
        }

        void SetActiveFirst()
        {
            foreach(var o in m_objects)
            {
                o.second.SetActive(false);
            }

            // The sort is descending: priorities 1, 5 and 3 become 5, 3 and 1, and the priority-5
            // balloon is shown. List.Sort is unstable, so equal priorities may end in either
            // order.
            m_objects.Sort((a, b) =>
            {
                return b.first - a.first;
            });

            var obj = m_objects.FirstOrDefault();

            if(obj != null)
            {
                obj.second.SetActive(true);
            }
        }

        void OnLockStateChange()
        {
            if(locker.isLocked)
            {
                foreach(var o in m_objects)
                {
                    o.second.SetActive(false);
                }
            }
            else
            {
                SetActiveFirst();
            }
        }

        public Locker locker
        {
            get
            {
                // The Locker is created on first access, with OnLockStateChange as its callback.
                return m_lock ?? (m_lock = new Locker(OnLockStateChange));
            }
        }

        protected override void OnReleaseImpl()
        {
            m_objects.Clear(x =>
            {
                x.second.SafeSetActive(false);
            });
        }
    }
}
