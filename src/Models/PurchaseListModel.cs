/*
 * Holds the purchasable products read from the shopList key and exposes that same list instance as
 * items.
 */
using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// 購入のリスナーからデータが帰ってくるときのmodelの中身
    /// </summary>
    public class PurchaseListModel
    {
        public PurchaseListModel() { }

        [SerializableField("shopList")]
        protected List<PurchaseModel> m_shopList;

        public List<PurchaseModel> items { get { return m_shopList; } }
    }
}
