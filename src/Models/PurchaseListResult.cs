/*
 * Wraps a PurchaseListModel under the result key and forwards its items, so m_model must be set
 * before items is read.
 */
using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// 購入のリスナーからデータが帰ってくるときのModel
    /// </summary>
    public class PurchaseListResult
    {
        public PurchaseListResult() { }

        [SerializableField("result")]
        protected PurchaseListModel m_model;

        public List<PurchaseModel> items { get { return m_model.items; } }
    }
}
