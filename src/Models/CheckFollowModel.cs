/*
 * Read-only reply holding four flags: isFollow, isFollower, isBlock and isBlocked. Each flag is
 * filled from the field named in its SerializableField attribute and exposed through a getter with
 * no setter. Outside this class and its subclasses, the flags cannot be changed after loading.
 */
using President.Networking;

namespace President.Models
{
    // モデル定義
    public class CheckFollowModel
    {
        [SerializableField("isFollow")]
        protected bool m_isFollow;

        public bool isFollow
        {
            get
            {
                return m_isFollow;
            }
        }

        [SerializableField("isFollower")]
        protected bool m_isFollower;

        public bool isFollower
        {
            get
            {
                return m_isFollower;
            }
        }

        [SerializableField("isBlock")]
        protected bool m_isBlock;

        public bool isBlock
        {
            get
            {
                return m_isBlock;
            }
        }

        [SerializableField("isBlocked")]
        protected bool m_isBlocked;

        public bool isBlocked
        {
            get
            {
                return m_isBlocked;
            }
        }
    }
}
