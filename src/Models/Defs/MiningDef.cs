/*
 * Defines a mining setup attached to a building: the building reference, the item definitions that
 * mining can find, and the fever effect file name. Deserialize reads these keys in order and turns
 * null ids into null references. Get finds the record for a building through the BuildingIndexer.
 * GetLevel hands a depth to MiningLevelDef, whose records carry this definition as their level
 * tag.
 */
namespace President.Models.Defs
{
    using System.Linq;
    using System.Collections.Generic;


    [StaticSerializable()]
    public class MiningDef : Def<MiningDef>, IStaticSerializable, IBelongsToBuilding
    {
        [SerializableField("buildingId")]
        protected Def<BuildingDef>.Ref m_buildingId;

        /// <summary>
        /// Each entry is a reference by item id, and miningItems resolves them into a new list on
        /// every read.
        /// </summary>
        [SerializableField("miningItems")]
        protected List<Def<ItemDef>.Ref> m_miningItems;

        /// <summary>
        /// File name passed to AssetLocation.PrefabBundle, under the Effects bundle with HIGH
        /// loading priority, whenever feverEffectAsset is read.
        /// </summary>
        [SerializableField("feverEffectFileName")]
        protected TranslateModel m_feverEffectFileName;

        #region 定義への直接アクセス

        /// <summary>
        ///     建物定義
        /// </summary>
        public BuildingDef building { get { return m_buildingId.Value; } }

        /// <summary>
        ///     発掘で見付かるアイテム
        /// </summary>
        public List<ItemDef> miningItems { get { return m_miningItems.Select(x => x.Value).ToList(); } }

        /// <summary>
        ///     発掘バトル演者
        /// </summary>
        public AssetLocation feverEffectAsset { get { return AssetLocation.PrefabBundle("Effects", m_feverEffectFileName, LoadingPriority.HIGH); } }

        #endregion 定義への直接アクセス
        #region DicKeys

        // ReSharper disable InconsistentNaming
        static DicKey __m_buildingId = new DicKey("buildingId");
        static DicKey __m_miningItems = new DicKey("miningItems");
        static DicKey __m_feverEffectFileName = new DicKey("feverEffectFileName");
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

            i_root = dic.Push(__m_buildingId);
            this.m_buildingId = i_root.isNull ? null : new Def<BuildingDef>.Ref(new XorInt(i_root.intValue, ctx));
            dic.Pop();

            i_root = dic.Push(__m_miningItems);
            var i_rootL = i_root;
            // A null list in the data keeps m_miningItems null. Otherwise each index is pushed,
            // read as an item id or as null, and popped before the next one.
            if (i_rootL.isNull)
            {
                this.m_miningItems = null;
            }
            else
            {
                var i_count = i_rootL.listCount;
                this.m_miningItems = new List<Def<ItemDef>.Ref>(i_count);
                for (var i = 0; i < i_count; i++)
                {
                    i_rootL.Push(i);
                    Def<ItemDef>.Ref item;
                    item = i_rootL.isNull ? null : new Def<ItemDef>.Ref(new XorInt(i_rootL.intValue, ctx));
                    i_rootL.Pop();
                    this.m_miningItems.Add(item);
                }
            }
            dic.Pop();

            i_root = dic.Push(__m_feverEffectFileName);
            this.m_feverEffectFileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), i_root);
            dic.Pop();

            i_root = dic.Push(__m_id);
            this.m_id = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            // Optional version key, left unassigned when absent.
            if (dic.TryPush(__m_compatibleVersion))
            {
                i_root = dic;
                this.m_compatibleVersion = new XorInt(i_root.intValue, ctx);
                dic.Pop();
            }
        }
        #endregion インターフェース実装

        #region LevelDef非post移行分

        public static MiningDef Get(BuildingDef building)
        {
            // The indexer may return several records for a building. Only the first is used, or
            // null when there are none.
            return Def<MiningDef>.Indexer<BuildingIndexer>().Get<MiningDef>(building).FirstOrDefault();
        }

        #endregion LevelDef非post移行分

        public MiningLevelDef GetLevel(int depth)
        {
            // Finds the level whose depth and mining tag match, through MiningLevelDef.GetByDepth.
            return MiningLevelDef.GetByDepth(this, depth);
        }

    }
}
