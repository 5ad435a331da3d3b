/*
 * Reply wrapper holding one Buildings value from the field buildings, exposed through a getter
 * only.
 */
using President.Networking;

namespace President.Models
{
    // モデル定義
    public class UserShowModel
    {
        [SerializableField("buildings")]
        private Buildings m_buildings;

        public Buildings buildings
        {
            get
            {
                return m_buildings;
            }
        }
    }
}
