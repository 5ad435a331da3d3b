/*
 * Holds what a fishing reward response returns: the Reward entries and the TargetData events, each
 * getter handing back the list instance that deserialization stored.
 */
namespace President.Models
{
    using System.Collections.Generic;

    public class FishingRewardResponseModel
    {
        [SerializableField("rewards") ]
        protected List<Reward> m_rewards;

        [SerializableField("events") ]
        protected List<TargetData> m_events;

        public FishingRewardResponseModel()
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
    }
}
