/*
 * Declares the present count call and its reply, a NoticeModel holding one int read through the
 * notice property.
 */
using President.Networking;

namespace President.Models.Apis {

    [EntryPoint("/user-present/count")]
    public class PresentCount : Api<NoticeModel> {

    }

    public class NoticeModel {
        [SerializableField("notice")]
        private int m_notice;
        public int notice {
            get {
                return m_notice;
            }
        }
    }

}
