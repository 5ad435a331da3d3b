/*
 * Holds store details for one product: id, price text with currency, title, description, currency
 * code and a numeric price, read from the sku, price, title, description, currency_code and
 * price_digit keys.
 */
namespace President.Models
{
    public class PurchaseDetailModel
    {
        public PurchaseDetailModel() { }

        [SerializableField("sku", "productId")]
        protected string      m_productId;
        [SerializableField("price", "通貨表記込みの値段")]
        protected string      m_price;
        [SerializableField("title", "タイトル")]
        protected string      m_title;
        [SerializableField("description", "詳細")]
        protected string      m_description;
        [SerializableField("currency_code", "通貨表記")]
        protected string      m_currencyCode;
        /// <summary>
        /// A plain float, unlike m_price, which is text that already includes the currency.
        /// </summary>
        [SerializableField("price_digit", "値段")]
        protected float     m_priceDigit;

        public string productId { get { return m_productId; } }
        public string price { get { return m_price; } }
        public string title { get { return m_title; } }
        public string description { get { return m_description; } }
        public string currencyCode { get { return m_currencyCode; } }
        public float priceDigit { get { return m_priceDigit; } }
    }
}
