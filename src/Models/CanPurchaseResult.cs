/*
 * Carries the answer to a purchase-eligibility check as a product id, an integer result and a
 * reason string, all filled from serialized keys and exposed through getters.
 */
namespace President.Models
{
    /// <summary>
    /// 購入可能かのリスナーから帰ってくるときのModel
    /// </summary>
    public class CanPurchaseResult
    {
        public CanPurchaseResult() { }

        [SerializableField("productId")]
        protected string m_productId;
        [SerializableField("result")]
        protected XorInt m_result;
        [SerializableField("reason")]
        protected string m_reason;

        public string productId { get { return m_productId; } }
        /// <summary>
        /// The stored XorInt is converted to int on each read.
        /// </summary>
        public int result { get { return m_result; } }
        public string reason { get { return m_reason; } }
    }
}
