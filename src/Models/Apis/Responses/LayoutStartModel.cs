/*
 * Carries the two integers of a layout start response, sendCount and delayTime, each kept in a
 * private field tied to its serialized key and exposed read-write.
 */
namespace President.Models.Apis.Responses
{
    public class LayoutStartModel
    {
        [SerializableField("sendCount") ]
        private int m_sendCount;

        [SerializableField("delayTime") ]
        private int m_delayTime;

        public LayoutStartModel()
        {
        }

        public int sendCount { 
            get
            {
                return m_sendCount;
            }

            set
            {
                m_sendCount = value;
            }
        }

        public int delayTime { 
            get
            {
                return m_delayTime;
            }

            set
            {
                m_delayTime = value;
            }
        }
    }
}
