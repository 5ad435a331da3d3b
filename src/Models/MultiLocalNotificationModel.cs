/*
 * A local notification for multiplayer play, implementing ILocalNotification with a constant ID of
 * 1 and a constant URL. Its message comes from the translated text, and SetEndTime derives the
 * firing time from a match end time.
 */
using System;


namespace President.Models {
    public class MultiLocalNotificationModel
        :
        ILocalNotification {
        [SerializableField("message", "通知の内容")]
        protected TranslateModel m_translateMessage;

        [Optional]
        [SerializableField("invokeDate", "保存するのに使う")]
        protected DateTime m_invokeDate;

        [SerializableField("time", "終了何秒前に通知するか")]
        protected int m_time = 600;

        public MultiLocalNotificationModel () { }

        public int id {
            get {
                return 1;
            }
        }

        public DateTime invokeDate {
            get {
                return m_invokeDate;
            }
        }

        public string message {
            get {
                return m_translateMessage.Value;
            }
        }

        public string url {
            get {
                return "presidentapp://president.example/multi";
            }
        }

        public void SetEndTime (DateTime endTime) {
            // Subtracts m_time seconds; with the default 600, an end time gives an invoke date ten
            // minutes earlier.
            m_invokeDate = endTime - TimeSpan.FromSeconds (m_time);
        }
    }
}
