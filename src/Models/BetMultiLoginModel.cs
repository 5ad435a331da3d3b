/*
 * Adapts a multi-play login for betting. After deserialization, the received self is added to the
 * other users and self is replaced by a new viewer model.
 */
using President.Networking;

namespace President.Models {
    public class BetMultiLoginModel : MultiLoginModel {

        [SerializableField("betInfo")]
        protected BetInfo m_betInfo;
        public BetInfo betInfo { get { return this.m_betInfo; } }

        /// <summary>
        /// Stays null until OnDeserialize runs.
        /// </summary>
        private UserModel m_viewer;
        public override UserModel self {
            get {
                return this.m_viewer;
            }
        }

        public override void OnDeserialize() {
            base.OnDeserialize();
            this.m_otherUsers.Add(this.m_self);
            // Builds the viewer from -1 and the area hash of the received user.
            this.m_viewer = new UserModel(-1, this.m_self.currentAreaHash);
        }
    }
}
