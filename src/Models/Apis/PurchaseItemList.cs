/*
 * Declares two gold purchase calls. One fetches the item list for a purchase type; the other asks
 * whether a product id can be bought under a purchase type. Both send their fields as post
 * parameters.
 */
using President.Networking;

namespace President.Models.Apis
{

    [EntryPoint("/gold/purchaseitemlist")]
    public class PurchaseItemList : Api<PurchaseListResult>
    {

        [PostParam("purchaseType")]
        protected int m_purchaseType;
        public int purchaseType { get { return m_purchaseType; } set { this.m_purchaseType = value; } }

    }

    [EntryPoint("/gold/canpurchase")]
    public class CanPurchase : Api<CanPurchaseResult>
    {

        /// <summary>
        /// These fields are public, so they can be set directly as well as through the properties.
        /// </summary>
        [PostParam("productId")]
        public string m_productId;
        public string productId { get { return m_productId; } set { this.m_productId = value; } }

        [PostParam("purchaseType")]
        public int m_purchaseType;
        public int purchaseType { get { return m_purchaseType; } set { this.m_purchaseType = value; } }

    }

}
