/*
 * Static definition of an action skill, filled from a serialized dictionary: a skill type, a
 * translatable description and an optional reference to a staff definition. It also carries the id
 * and optional compatibility version inherited from Def. Deserialize reads each key by pushing it
 * onto the dictionary cursor, converting the value and popping it again, with the static DicKey
 * fields supplying those keys. The properties expose the loaded values and resolve the staff
 * reference only when staff is read.
 */
namespace President.Models.Defs
{
    using President.Models;

    /// <summary>
    /// アクションスキル
    /// </summary>
    [StaticSerializable]
    public class ActiveSkillDef : Def<ActiveSkillDef>, IStaticSerializable
    {
        /// <summary>
        /// スキルタイプ
        /// </summary>
        [SerializableField("identifier", "スキルタイプ")]
        protected SkillType m_identifier;

        /// <summary>
        /// アクションスキルの説明
        /// </summary>
        [SerializableField("description", "アクションスキルの説明")]
        protected TranslateModel m_description;

        /// <summary>
        /// スタッフのID
        /// </summary>
        [SerializableField("staffId", "スタッフID")]
        protected Def<StaffDef>.Ref m_staffId;

        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dic"></param>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot val;
            val = dic.Push(__m_identifier);
            // Every Push is matched by a Pop before the next key, so the cursor is back at the
            // skill object each time.
            this.m_identifier = (SkillType)ObjSerializer.DeserializeEnum(ctx, typeof(SkillType), val);
            dic.Pop();
            val = dic.Push(__m_description);
            this.m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), val);
            dic.Pop();
            val = dic.Push(__m_staffId);
            // A null entry leaves no staff reference. Otherwise the integer id is wrapped in
            // XorInt with the context and turned into a Ref that is resolved later through Value.
            m_staffId = val.isNull ? null : new Def<StaffDef>.Ref(new XorInt(val.intValue, ctx));
            dic.Pop();
            val = dic.Push(__m_id);
            this.m_id = new XorInt(val.intValue, ctx);
            dic.Pop();
            // The version key may be absent, and m_compatibleVersion then keeps whatever value it
            // already had. When TryPush succeeds, dic itself points at the value, which is why val
            // is set to dic.
            if (dic.TryPush(__m_compatibleVersion))
            {
                val = dic;
                base.m_compatibleVersion = new XorInt(val.intValue, ctx);
                dic.Pop();
            }
        }
        /// <summary>
        /// These key names repeat the SerializableField names above; renaming one side without the
        /// other stops that field from loading.
        /// </summary>
        private static DicKey __m_identifier = new DicKey("identifier");
        private static DicKey __m_description = new DicKey("description");
        private static DicKey __m_staffId = new DicKey("staffId");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        
        /// <summary>
        /// アクションスキルのタイプを取得します
        /// </summary>
        public SkillType identifier
        {
            get
            {
                return this.m_identifier;
            }
        }
        /// <summary>
        /// アクションスキルの説明
        /// </summary>
        public string description
        {
            get
            {
                // The stored TranslateModel is returned through its conversion to string.
                return this.m_description;
            }
        }
        
        /// <summary>
        /// スタッフ情報
        /// </summary>
        public StaffDef staff
        {
            get
            {
                // Fails with a NullReferenceException if the staffId entry was null when loaded.
                return m_staffId.Value;
            }
        }
    }
}
