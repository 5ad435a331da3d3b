/*
 * Holds per-level caps on how much of a building group can be bought, and works out how many more
 * can be placed. Each record pairs a level and a group id with a cost cap. Deserialize loads the
 * record one field at a time, and the LevelIndexer finds it by the level value with the group as
 * tag. GetBuyableNum first finds the record through Get, then adds any allowance from other areas.
 * Its longer overload also subtracts what is already placed or stored. GetNext and
 * GetNextBuyableLevel use the same index to step to the following record.
 */
namespace President.Models.Defs
{
    using System.Collections.Generic;
    using System.Linq;


    [StaticSerializable]
    public class LevelBuildingGroupDef : Def<LevelBuildingGroupDef>, IStaticSerializable, ILevelable
    {
        /// <summary>
        /// Reference to the level that this cap applies to. It stays null when the serialized
        /// levelId is null.
        /// </summary>
        [SerializableField("levelId")]
        protected Def<LevelDef>.Ref m_level;

        [SerializableField("groupId")]
        protected XorInt m_group;

        [SerializableField("cost")]
        protected XorInt m_cost;

        /// <summary>
        ///     レベル
        /// </summary>
        public LevelDef level
        {
            get
            {
                return m_level.Value;
            }
        }

        /// <summary>
        ///     グループ
        /// </summary>
        public int group
        {
            get
            {
                return m_group;
            }
        }

        /// <summary>
        ///     コスト
        /// </summary>
        public int cost
        {
            get
            {
                return m_cost;
            }
        }

        #region ILevelable
        /// <summary>
        /// Tag the level index uses to keep records of different groups apart: the group id, boxed.
        /// </summary>
        public object tag
        {
            get
            {
                return group;
            }
        }

        /// <summary>
        /// The record's index position is its own id, while its target value below is the level
        /// value.
        /// </summary>
        int ILevelable.GetValue()
        {
            return id;
        }

        int ILevelable.GetTargetValue()
        {
            return level.value;
        }
        #endregion ILevelable

        #region DicKeys
        // ReSharper disable InconsistentNaming
        static DicKey __m_level = new DicKey("levelId");
        static DicKey __m_group = new DicKey("groupId");
        static DicKey __m_cost = new DicKey("cost");
        static DicKey __m_id = new DicKey("id");
        static DicKey __m_compatibleVersion = new DicKey("v"); 
        // ReSharper restore InconsistentNaming
        #endregion DicKeys

        #region インターフェース実装

        /// <summary>
        ///     ロード
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dic"></param>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot i_root = null;

            i_root = dic.Push(__m_level);
            // A null levelId leaves the reference null instead of creating a Ref.
            this.m_level = i_root.isNull ? null : new Def<LevelDef>.Ref(new XorInt(i_root.intValue, ctx));
            dic.Pop();

            i_root = dic.Push(__m_group);
            this.m_group = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            i_root = dic.Push(__m_cost);
            this.m_cost = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            i_root = dic.Push(__m_id);
            this.m_id = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            // The compatibility version key is optional. When it is missing, m_compatibleVersion
            // is not assigned.
            if (dic.TryPush(__m_compatibleVersion))
            {
                i_root = dic;
                this.m_compatibleVersion = new XorInt(i_root.intValue, ctx);
                dic.Pop();
            }
        }
        #endregion インターフェース実装

        public static int GetBuyableNum(IHasBuildingDef building, LevelDef level)
        {
            LevelBuildingGroupDef group = Get(level, building);
            // No record for this level and group means no cap, which is reported as int.MaxValue.
            if (group == null)
            {
                return int.MaxValue;
            }

            const int ZERO = 0;
            var otherAreaCostHash = 0;

            // Only in non-multi sessions can each area definition add its own count for this
            // group. Areas with no areaBuyableLimit add nothing.
            if (!Session.current.isMulti)
            {
                var areas = Session.current.areas.GetAll();
                foreach (var currentArea in areas.Select(x => x.def))
                {
                    otherAreaCostHash += currentArea.areaBuyableLimit == null ? ZERO : currentArea.areaBuyableLimit.GetGroupCostCount(@group);
                }
            }

            // Example: a cost of 10, with two areas adding 1 and 2, gives 13.
            return group.cost + otherAreaCostHash;
        }

        public static int GetBuyableNum(Buildings buildings, StorageBuildings storageBuildings, UserModel user, BuildingDef building, LevelDef level, List<OtherAreaBuildingModel> otherAreaBuildingList)
        {
            LevelBuildingGroupDef group = LevelBuildingGroupDef.Get(level, building);
            if (group == null)
            {
                return int.MaxValue;
            }

            var otherAreaCostHash = 0;
            // Only the first entry whose groupId matches is used, and its cost is taken as is, not
            // summed.
            for (var i = 0; i < otherAreaBuildingList.Count; i++)
            {
                var currentArea = otherAreaBuildingList[i];
                if (group.group == currentArea.groupId)
                {
                    otherAreaCostHash = currentArea.cost; break;
                }
            }

            // Without placed or storage data, the remaining count is treated as unlimited.
            if (buildings == null || storageBuildings == null)
            {
                return int.MaxValue;
            }

            // The used amount is the user's placed cost plus the stored cost plus the matching
            // other-area cost, for example 5 + 3 + 1 = 9.
            int currentCost = buildings.cost[user].GetCurrent(building) + storageBuildings.cost.GetCurrent(building) + otherAreaCostHash;
            // The cap comes from the other overload, so in non-multi sessions it already includes
            // the area allowances. A cap of 13 minus 9 leaves 4, and any result below zero is
            // clamped to 0.
            int remainingCost = (GetBuyableNum(building, level) - currentCost);
            if (remainingCost < 0)
            {
                remainingCost = 0;
            }
            return remainingCost;
        }

        /// <summary>
        ///     次のアンロック状態のレベル定義を取ってくる
        /// </summary>
        /// <returns>次へとなるレベル。存在しない場合はnull</returns>
        public static LevelDef GetNextBuyableLevel(BuildingDef building, UserModel user, ILevelable level)
        {
            // When GetNext returns null, for example because the building has no group, null is
            // returned instead of a level.
            var index = GetNext(level, building);
            if (index == null)
            {
                return null;
            }
            else
            {
                return index.level;
            }
        }

        /// <summary>
        ///     レベルと建物のグループから定義を取得する
        /// </summary>
        /// <returns>グループが無い場合はnull</returns>
        public static LevelBuildingGroupDef Get(LevelDef level, IHasBuildingDef building)
        {
            // A building without a group has no record, so null is returned before any index
            // lookup.
            var groupId = building.GetGroup();
            if (groupId == null)
            {
                return null;
            }
            return Def<LevelBuildingGroupDef>.Indexer<LevelIndexer>()
                .Get<LevelBuildingGroupDef>(level.value, groupId);
        }

        public static LevelBuildingGroupDef Get(LevelDef level, int group)
        {
            // Same lookup without the null-group check, for callers that already hold the group
            // id.
            return Def<LevelBuildingGroupDef>.Indexer<LevelIndexer>()
                .Get<LevelBuildingGroupDef>(level.value, group);
        }

        /// <summary>
        ///     次の建物レベル定義を取得する
        /// </summary>
        /// <param name="level"></param>
        /// <param name="building"></param>
        /// <returns></returns>
        public static LevelBuildingGroupDef GetNext(ILevelable level, IHasBuildingDef building)
        {
            var groupId = building.GetGroup();
            if (groupId == null)
            {
                return null;
            }
            // Unlike Get, the position comes from level.GetValue(), so the argument can be any
            // ILevelable, not only a LevelDef.
            return Def<LevelBuildingGroupDef>.Indexer<LevelIndexer>()
                .GetNext<LevelBuildingGroupDef>(level.GetValue(), groupId);
        }
    }
}
