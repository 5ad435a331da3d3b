/*
 * Reply wrapper whose only content is a SettingModel read from the field named setting.
 */
using President.Networking;

namespace President.Models
{
    // モデル定義
    public class UserSettingModel
    {
        [SerializableField("setting")]
        protected SettingModel m_setting;

        public SettingModel setting
        {
            get
            {
                return m_setting;
            }
        }
    }
}
