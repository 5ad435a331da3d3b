/*
 * Holds the two block lists that StoreLimitModel checks: category group ids and store building
 * ids. Both are integer lists that start empty and are exposed through getters only.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;

/************************************************************
/// 建物の利用制限リスト
************************************************************/
namespace President.Models
{
    // モデル定義
    public class StoreLimitItemModel
    {
        [SerializableField("category")]
        protected List<int> m_categories = new List<int>();

        [SerializableField("storeBuildingId")]
        protected List<int> m_stores = new List<int>();

        public List<int> categories
        {
            get
            {
                return m_categories;
            }
        }

        public List<int> stores
        {
            get
            {
                return m_stores;
            }
        }

        public StoreLimitItemModel()
        {
        }

    }
}
