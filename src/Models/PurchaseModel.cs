/*
 * Represents one purchasable product. Server fields give the id, prices, crystal count, discount,
 * name and icon. SetMarketData then overlays the price text, title and detail from the store, and
 * currencyCode comes from that detail. Purchase loads the saved login token, sets it and the host
 * in the native network layer, and then asks the native layer to buy the product.
 */
namespace President.Models
{
    public class PurchaseModel
    {
        PurchaseDetailModel m_detail;

        public PurchaseModel() { }

        static Logger logger = new Logger("ingame.model.purchase");

        [SerializableField("productId")]
        protected string                    m_productId;
        [SerializableField("price")]
        protected XorInt       m_price;
        [SerializableField("priceIncludeTax")]
        protected XorInt       m_priceIncludeTax;
        [SerializableField("crystalNum")]
        protected XorInt       m_crystalNum;
        [SerializableField("discount")]
        protected string                    m_descount;
        [SerializableField("name")]
        protected string                    m_name;
        [SerializableField("iconImg")]
        protected string                    m_iconImg;

        protected string                    m_priceText;

		public string productId { get { return m_productId; } }
		/// <summary>
		/// Reports the tax-included amount; m_price itself is never exposed.
		/// </summary>
		public int price { get { return m_priceIncludeTax; } }
		public int gold { get { return m_crystalNum; } }
        public string priceText { get { return m_priceText; } }
        public bool isSupportCurrencyCode { get{ return m_priceText != null && m_priceText.IndexOf("¥$£￥€") > 0;  } }
		public SpriteRepresentation image { get{ return SpriteRepresentation.Common(m_iconImg); } } 
        /// <summary>
        /// Returns an empty string until SetMarketData has provided a detail.
        /// </summary>
        public string currencyCode { get { return (m_detail != null)? m_detail.currencyCode : string.Empty; } }

        public void Purchase(string requestPage)
        {
            // The token and host are set before RequestPurchase, which receives m_name as possibly
            // replaced by the store title.
            var loginData = PlayerPrefsModel.Load();
            NetworkNative.setSidToken(loginData.token);
            NetworkNative.setHost();

            Native.RequestPurchase(m_name, productId, requestPage);    
        }

        public void SetMarketData(PurchaseDetailModel detail)
        {
            m_detail = detail;
            m_priceText = detail.price;
            m_name = detail.title;
        }
    }
}
