/*
 * Holds a passive skill's type and up to three localized description templates, all loaded from
 * serialized data by Deserialize. GetDescription picks one template depending on whether the skill
 * has a condition and whether it targets its owner. It then fills that template's placeholders
 * with string.Format. The three description keys are optional when reading, while the type and the
 * id are required.
 */
namespace President.Models.Defs
{
    /// <summary>
    /// Defines the def for Skill.
    /// </summary>
    [StaticSerializable("PassiveSkill", NeedValidation = false, Compress = true)]
    public class PassiveSkillDef : Def<PassiveSkillDef>, IStaticSerializable
    {
        /// <summary>
        /// スキルタイプ
        /// </summary>
        [SerializableField("identifier", "スキルタイプ")]
        protected PassiveSkillType m_identifier;

        /// <summary>
        /// 条件なし自分へのパッシブスキルの説明文
        /// </summary>
        [SerializableField("nonTriggerDescription", "条件なし自分へのパッシブスキルの説明"), TemporaryOptional]
        protected TranslateModel m_noneCondtionTargetSelfDescription;

        /// <summary>
        /// 条件あり自分へのパッシブスキルの説明文
        /// </summary>
        [SerializableField("selfDescription", "条件あり自分へのパッシブスキルの説明"), TemporaryOptional]
        protected TranslateModel m_targetSelfDescription;

        /// <summary>
        /// 条件あり他人へのパッシブスキルの説明文
        /// </summary>
        [SerializableField("otherDescription", "条件あり他人へのパッシブスキルの説明"), TemporaryOptional]
        protected TranslateModel m_targetOtherDescription;

        /// <summary>
        /// Keys read by Deserialize. The text behind the property noneCondtionTargetSelfDescription
        /// is stored under "nonTriggerDescription".
        /// </summary>
        private static DicKey m_identifier_scr_i = new DicKey("identifier");
        private static DicKey m_noneCondtionTargetSelfDescription_scr_i = new DicKey("nonTriggerDescription");
        private static DicKey m_targetSelfDescription_scr_i = new DicKey("selfDescription");
        private static DicKey m_targetOtherDescription_scr_i = new DicKey("otherDescription");

        private static DicKey m_id_scr_i = new DicKey("id");
        private static DicKey m_compatibleVersion_scr_i = new DicKey("v");

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public PassiveSkillType identifier
        {
            get { return this.m_identifier; }
        }

        /// <summary>
        /// 条件なし自分へのパッシブスキルの説明文
        /// </summary>
        public string noneCondtionTargetSelfDescription
        {
            // These string properties depend on TranslateModel converting to string.
            get { return this.m_noneCondtionTargetSelfDescription; }
        }

        /// <summary>
        /// 条件あり自分へのパッシブスキルの説明文
        /// </summary>
        public string targetSelfDescription
        {
            get { return this.m_targetSelfDescription; }
        }

        /// <summary>
        /// 対象者すべてへの説明文
        /// </summary>
        public string targetOtherDescription
        {
            get { return this.m_targetOtherDescription; }
        }

        /// <summary>
        /// 説明文をフォーマット付の文字列で取得する.
        /// </summary>
        /// <param name="param">フォーマットやパラメーター</param>
        /// <param name="hasConditon">条件があるかないか</param>
        /// <param name="isSelf">自分にかかるのか、自分以外にかかるのか</param>
        /// <returns>説明文</returns>
        public string GetDescription(object[] param, bool hasConditon, bool isSelf)
        {
            // The four flag combinations map to only three templates, because both cases that
            // target others use targetOtherDescription. For example, hasConditon false with isSelf
            // true uses the "nonTriggerDescription" text, while hasConditon false with isSelf
            // false falls through to targetOtherDescription.
            if (hasConditon)
            {
                // この場合は自分にかかるスキル
                if (isSelf)
                {
                    // param is passed as the format argument array, so {0} in the template takes
                    // param[0], {1} takes param[1], and so on. A placeholder index beyond the
                    // length of param makes string.Format throw FormatException.
                    return string.Format(this.targetSelfDescription, param);
                }

                return string.Format(this.targetOtherDescription, param);
            }
            else
            {
                if (isSelf)
                {
                    return string.Format(this.noneCondtionTargetSelfDescription, param);
                }

                return string.Format(this.targetOtherDescription, param);
            }
        }

        /// <summary>
        /// The identifier is read as an enum through the serializer and cast through int. Each Push
        /// onto the node is paired with a Pop.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot child;
            child = dic.Push(m_identifier_scr_i);
            m_identifier = (PassiveSkillType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(PassiveSkillType), child);
            dic.Pop();

            // When an optional description key is missing, the field keeps its previous value,
            // which is null for a newly created def.
            if (dic.TryPush(m_noneCondtionTargetSelfDescription_scr_i))
            {
                child = dic;
                m_noneCondtionTargetSelfDescription = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), child);
                dic.Pop();
            }

            if (dic.TryPush(m_targetSelfDescription_scr_i))
            {
                child = dic;
                m_targetSelfDescription = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), child);
                dic.Pop();
            }

            if (dic.TryPush(m_targetOtherDescription_scr_i))
            {
                child = dic;
                m_targetOtherDescription = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), child);
                dic.Pop();
            }

            // The id is always read with Push and must be present; "v" is read only when it
            // exists.
            child = dic.Push(m_id_scr_i);
            m_id = new XorInt(child.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(m_compatibleVersion_scr_i))
            {
                child = dic;
                m_compatibleVersion = new XorInt(child.intValue, ctx);
                dic.Pop();
            }
        }
    }
}
