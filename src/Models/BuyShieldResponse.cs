/*
 * Holds a deserialized response that carries one user shield, which callers read through the
 * shield property.
 */
namespace President.Models
{
    public class BuyShieldResponse
    {
        [SerializableField("shield", "")]
        protected UserShield m_shield;

        public BuyShieldResponse()
        {
        }

        public UserShield shield { get { return m_shield; } }
    }
}
