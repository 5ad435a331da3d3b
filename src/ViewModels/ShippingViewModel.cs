/*
 * Represents one shipping entry: its wait state, rewards, required items and the animated mob
 * shown beside it. Wait state comes from comparing the model's start time with the time provider's
 * clock, and a cancel flag set by the list overrides it. The mob alternates between idle and
 * thinking, and a tap switches it briefly to a wave. mobAnimationChangeTime reports how long the
 * current animation has left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President.ViewModels
{
    public class ShippingViewModel : ViewModel
    {
        public Command OnShip;
        public Command OnBoost;
        public Command OnClose;
        public Command OnOpen;

        private UserModel m_user;
        private ShippingModel m_model;

        public bool completed;
        public bool canceled;

        public List<Reward> m_rewardEffect;
        private string m_mobAnimation;
        private float m_changeTime;

        public ShippingViewModel(UserModel user, ShippingModel model, ViewModel parent)
            : base(parent)
        {
            m_user = user;
            m_model = model;

            m_mobAnimation = UnityEngine.Random.Range(0, 2) == 0 ? "idle" : "thinking";
        }

        public ShippingModel model
        {
            get
            {
                return m_model;
            }
        }

        public void OnTime()
        {
            OnOpen();
            SetDirty();
        }

        public bool isPayable
        {
            get
            {
                // Becomes false once the entry is completed, whatever the user holds.
                return !completed && m_user.IsPayable(model);
            }
        }

        public bool isActive
        {
            get
            {
                // Active and waiting are mutually exclusive, and both are false once cancelled. A
                // start time in the past counts as active.
                return !canceled && waitingSpan.Ticks <= 0;
            }
        }

        public bool isWaiting
        {
            get
            {
                return !canceled && waitingSpan.Ticks > 0;
            }
        }

        public bool isCanceled
        {
            get
            {
                return canceled;
            }
        }

        public bool isDaily
        {
            get
            {
                return m_model.isDaily;
            }
        }

        public TimeSpan waitingSpan
        {
            get
            {
                var span = m_model.startedAt - SingletonBehaviour<TimeProvider>.Instance.GetTime();
                // Negative spans are clamped to zero, so a start time 30 seconds ago yields zero
                // rather than minus 30 seconds.
                return span.Ticks > 0 ? span : TimeSpan.Zero;
            }
        }

        public List<Reward> rewardEffect
        {
            get
            {
                // Reading this hands the list over once and clears it, so a second read returns
                // null until Shiped sets it again.
                var tmp = m_rewardEffect;
                m_rewardEffect = null;
                return tmp;
            }
        }

        public IEnumerable<ViewModel> reward
        {
            get
            {
                // New child view models are created on every read.
                return m_model.rewards.Select(x => new MissionRewardViewModel(x)).Cast<ViewModel>();
            }
        }

        public IEnumerable<ViewModel> item
        {
            get
            {
                return m_model.items.Select(x => new DeliveryItemViewModel(x, m_user)).Cast<ViewModel>();
            }
        }

        public MobDef mob
        {
            get
            {
                return model.mob;
            }
        }

        public string mobAnimation
        {
            get
            {
                return m_mobAnimation;
            }
        }

        public string title
        {
            get
            {
                return model.description;
            }
        }

        public void OnMobTap()
        {
            m_mobAnimation = "waveHand";
            // Uses real time since startup, so the two-second wave is not affected by Unity's time
            // scale.
            m_changeTime = Time.realtimeSinceStartup + 2f;
            SetDirty();
        }

        public TimeSpan mobAnimationChangeTime
        {
            get
            {
                // Gives the time left until the switch and never goes negative; 1.5 seconds after
                // a tap it reports 0.5 seconds.
                return TimeSpan.FromSeconds(Mathf.Max(0f, m_changeTime - Time.realtimeSinceStartup));
            }
        }

        public void ChangeMobAnimation(string name, float time)
        {
            m_mobAnimation = name;
            m_changeTime = Time.realtimeSinceStartup + time;
            SetDirty();
        }

        public void OnChangeMobAnimation()
        {
            // Any animation other than idle, including the tap wave, goes back to idle, and idle
            // goes to thinking. Each is held for 3 to 4 seconds.
            var nextAnimation = m_mobAnimation == "idle" ? "thinking" : "idle";
            ChangeMobAnimation(nextAnimation, UnityEngine.Random.Range(3f, 4f));
        }
    }
}
