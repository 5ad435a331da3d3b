/*
 * Defines one depth level of a mining setup: its depth, its display name and the MiningDef it
 * belongs to. LevelIndexer stores these records with the owning MiningDef as tag, so each mining
 * setup has its own ordered chain of levels. GetValue returns the id and GetTargetValue returns
 * the depth. The helper methods use these to find a level by depth, step to the next or last
 * level, and measure depth within a level.
 */
namespace President.Models.Defs
{


    [StaticSerializable]
    public class MiningLevelDef : Def<MiningLevelDef>, IStaticSerializable, ILevelable
    {
        [SerializableField("depth", "深さ")]
        protected XorInt m_depth;

        [SerializableField("name", "建物名")]
        protected TranslateModel m_name;

        [SerializableField("miningId", "発掘ID")]
        protected Def<MiningDef>.Ref m_miningId;

        #region DicKeys

        // ReSharper disable InconsistentNaming
        static DicKey __m_depth = new DicKey("depth");
        static DicKey __m_name = new DicKey("name");
        static DicKey __m_miningId = new DicKey("miningId");
        static DicKey __m_id = new DicKey("id");
        static DicKey __m_compatibleVersion = new DicKey("v");
        // ReSharper restore InconsistentNaming

        #endregion DicKeys

        #region ILevelable
        object ILevelable.tag { get { return this.mining; } }
        #endregion ILevelable

        #region インターフェース実装

        /// <summary>
        ///     ロード
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dic"></param>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot i_root = null;

            i_root = dic.Push(__m_depth);
            this.m_depth = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            i_root = dic.Push(__m_name);
            this.m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), i_root);
            dic.Pop();

            i_root = dic.Push(__m_miningId);
            // A null miningId leaves the reference null instead of creating a Ref.
            this.m_miningId = i_root.isNull ? null : new Def<MiningDef>.Ref(new XorInt(i_root.intValue, ctx));
            dic.Pop();

            i_root = dic.Push(__m_id);
            this.m_id = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            if (dic.TryPush(__m_compatibleVersion))
            {
                i_root = dic;
                this.m_compatibleVersion = new XorInt(i_root.intValue, ctx);
                dic.Pop();
            }
        }
        #endregion インターフェース実装

        /// <summary>
        ///     深さ
        /// </summary>
        public int depth
        {
            // Reads m_depth.value directly, while the other properties use conversion.
            get { return m_depth.value; }
        }

        /// <summary>
        ///     名前
        /// </summary>
        public string name
        {
            get { return m_name; }
        }

        /// <summary>
        ///     発掘ID
        /// </summary>
        public MiningDef mining
        {
            get { return m_miningId.Value; }
        }

        public int GetValue()
        {
            return this.id;
        }

        public int GetTargetValue()
        {
            return this.depth;
        }

        /// <summary>
        ///     深さで取得
        /// </summary>
        /// <param name="depth"></param>
        /// <returns></returns>
        public static MiningLevelDef GetByDepth(MiningDef def, int depth)
        {
            // Looks up a level by depth among the levels tagged with the given mining setup.
            return Indexer<LevelIndexer>().Get<MiningLevelDef>(depth, def);
        }

        /// <summary>
        ///     次のレベルを取る
        /// </summary>
        public MiningLevelDef GetNextLevel()
        {
            // Next level in the chain that shares this record's mining tag.
            return Indexer<LevelIndexer>().GetNext(this);
        }


        /// <summary>
        ///     最終deptLevelを返す
        /// </summary>
        /// <returns></returns>
        public MiningLevelDef GetLastLevel()
        {
            // Last level among those tagged with this record's mining setup.
            return Indexer<LevelIndexer>().GetLast<MiningLevelDef>(this.mining);
        }

        /// <summary>
        ///     次の深さまで必要な深さ
        /// </summary>
        /// <returns></returns>
        public int GetNextDistanceValue()
        {
            // Depth from the start of this level to the start of the next; a next level at 25 and
            // this one at 10 gives 15. A next level must exist, because the result of GetNextLevel
            // is used directly.
            return GetNextLevel().GetTargetValue() - this.GetTargetValue();
        }

        /// <summary>
        ///     現在の階層で必要な深さ
        /// </summary>
        /// <returns></returns>
        public int GetCurrentLevelValue(int totalDepth)
        {
            // Depth already covered inside this level; a total of 32 at a level starting at 25
            // gives 7. A total below the start gives a negative value.
            return totalDepth - GetTargetValue();
        }

        /// <summary>
        /// Ordering uses ids, not depths.
        /// </summary>
        public static bool operator <(MiningLevelDef a, MiningLevelDef b) { return (a.GetValue() < b.GetValue()); }
        public static bool operator >(MiningLevelDef a, MiningLevelDef b) { return (a.GetValue() > b.GetValue()); }
    }
}
