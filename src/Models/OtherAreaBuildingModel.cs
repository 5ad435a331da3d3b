/*
 * Tracks one cost for each building group id and raises those costs when an area is extended.
 * SetNewAreaExtendLimit walks the area's buyable limits. A group already in the list gets the
 * limit's cost added to its entry, and a new group is appended with that cost.
 */
using System.Linq;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models
{
    public class OtherAreaBuildingModel
    {
        [SerializableField("groupId")]
        protected XorInt m_groupId;

        [SerializableField("cost")]
        protected XorInt m_cost;

        public OtherAreaBuildingModel() { }

        public OtherAreaBuildingModel(int setGroupId, int setCost) {
            m_groupId = new XorInt(setGroupId);
            m_cost    = new XorInt(setCost);
        }
        public int groupId { get { return m_groupId; } }
        public int cost { get { return m_cost; } }
        /// <summary>
        /// Replaces the stored XorInt with a new one that holds the sum. For example, a cost of 3
        /// with addCost 2 becomes 5.
        /// </summary>
        public void ExtendCost(int addCost) {
            m_cost = new XorInt(cost + addCost);
        }
    }

    public static class OtherAreaBuildingModelExtentitons
    {
       public static void SetNewAreaExtendLimit(this List<OtherAreaBuildingModel> list, AreaDef extendArea) {
            foreach(var limit in extendArea.areaBuyableLimit) {
                // When a group appears more than once in the list, only the first match is
                // extended.
                var value = list.FirstOrDefault(x => x.groupId == limit.group);
        
                if(value != null) {
                    value.ExtendCost(limit.cost);
                }
                else {
                    list.Add(new OtherAreaBuildingModel(limit.group,limit.cost));
                }
            }
        }
    }
}
