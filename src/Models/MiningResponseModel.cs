/*
 * Result of one mining action: the rewards and events it produced, optional rewards for the owner,
 * the sound names to play for digging and for the reward, the depth reached and whether it was
 * critical. Sound names are TranslateModel values turned into strings on each read, and depth is
 * an XorInt turned into int.
 */
namespace President.Models
{
    using System.Collections.Generic;

    public class MiningResponseModel
    {
        [SerializableField("rewards") ]
        protected List<Reward> m_rewards;

        [SerializableField("events") ]
        protected List<TargetData> m_events;

        /// <summary>
        /// Optional, so callers of ownerRewards should not assume the response carried a list.
        /// </summary>
        [SerializableField("ownerRewards")]
        [Optional]
        protected List<Reward> m_ownerRewards;

        [SerializableField("digSoundName") ]
        protected TranslateModel m_digSoundName;

        [SerializableField("rewardSoundName") ]
        protected TranslateModel m_rewardSoundName;

        [SerializableField("depth") ]
        protected XorInt m_depth;

        [TemporaryOptional]
        [SerializableField("critical") ]
        protected bool m_critical;

        public MiningResponseModel()
        {
        }

        public List<Reward> rewards{ 
            get
            {
                return m_rewards;
            }
        }

        public List<TargetData> events{ 
            get
            {
                return m_events;
            }
        }     

        public List<Reward> ownerRewards { 
            get
            {
                return m_ownerRewards;
            }
        }

        public string digSoundName { 
            get
            {
                return m_digSoundName;
            }
        }

        public string rewardSoundName { 
            get
            {
                return m_rewardSoundName;
            }
        }

        public int depth { 
            get
            {
                return m_depth;
            }
        }

        public bool critical { 
            get
            {
                return m_critical;
            }
        }
    }
}
