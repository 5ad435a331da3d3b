/*
 * Decides whether a store or a building falls under the block lists. A store is blocked if its own
 * id appears in stores or its category group id appears in categories. A building is blocked if
 * any of the stores returned by its GetStores() is blocked.
 */
using UnityEngine;
using System;
using President.Models.Defs;
using System.Linq;

/************************************************************
/// 建物の利用制限
************************************************************/
namespace President.Models
{
    public class StoreLimitModel
    {
        [SerializableField("block")]
        protected StoreLimitItemModel m_block = new StoreLimitItemModel();

        public StoreLimitItemModel block
        {
            get
            {
                return m_block;
            }
        }

        /// <summary>
        /// 建物の利用規制の表示に使います。
        /// </summary>
        /// <returns>
        /// ショップの利用を制限の対象か
        /// </returns>
        public bool isBlocked(StoreBuildingDef s)
        {
            return block.stores.Contains(s.id) || block.categories.Contains(s.category.group.id);
        }

        /// <summary>
        /// 建物の利用規制の表示に使います。
        /// </summary>
        /// <returns>
        /// この建物の利用を制限の対象か
        /// </returns>
        public bool isBlocked(BuildingDef b)
        {
            // A building with no stores gives false, because Any over an empty sequence is false.
            return b.GetStores().Any((s) => { return isBlocked(s); });
        }

        public StoreLimitModel()
        {
        }
    }
}
