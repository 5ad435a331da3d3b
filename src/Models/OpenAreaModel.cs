/*
 * Holds one optional serialized user model and exposes it through a getter.
 */
namespace President.Models
{
    public class OpenAreaModel
    {
        [SerializableField("user"), Optional]
        protected UserModel m_user;
        public UserModel user { get { return m_user; } }
    }
}
