/*
 * Holds an accept result: an optional user, the gifts, and an optional accept count and notice.
 * Items and storage buildings are not stored here; they are read through the user.
 */
using President.Networking;

namespace President.Models {

    public class AcceptModel {
        [Optional]
        [SerializableField("user")]
        protected UserModel m_user;
        public UserModel user { get { return m_user; } }

        [SerializableField("gifts")]
        protected Presents m_presents;
        public Presents presents { get { return m_presents; } }

        /// <summary>
        /// Both shortcuts read through user, which is optional, so user must be set or they throw.
        /// </summary>
        public Items items { get { return this.user.items; } }
        public StorageBuildings storages { get { return this.user.storageBuildings; } }

        [SerializableField("acceptCount"), Optional]
        protected XorInt m_acceptCount;
        public int accpetNum { get { return m_acceptCount; } }

        [SerializableField("notice"), Optional]
        protected XorInt m_notice;
        public int notice { get { return m_notice; } }
    }
}
