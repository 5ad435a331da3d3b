/*
 * Mission condition that counts completed buildings whose store category belongs to one category
 * group. Its deserializer fills the group reference and the inherited id, value and incrementable
 * fields. GetCurrentValue then asks the user's mission data for the count. It supplies no
 * description text and no icon.
 */
using President.Models.Defs;

namespace President.Models
{
    [SubClass(ConditionType.COMPLETE_BUILDING_CATEGORY_GROUP), StaticSerializable]
    public class CompleteBuildingCategoryGroupCondition : TargetUserCondtion, IStaticSerializable
    {
        // ---------------------------------------------
        // Available API

        public CompleteBuildingCategoryGroupCondition() {}

        static DicKey __m_group = new DicKey("categoryGroupId");
        static DicKey __id = new DicKey("id");
        static DicKey __m_value = new DicKey("value");
        static DicKey __incrementable = new DicKey("incrementable");

        /// <summary>
        /// IStaticSerializable on Deserialize
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            // The group key is read with Push rather than TryPush, so every record is expected to
            // carry it. A null value leaves m_group null.
            IDeserializationRoot field_dic = null;
            field_dic = dic.Push( __m_group );
            m_group = field_dic.isNull ? null : new Def<StoreCategoryGroupDef>.Ref(new XorInt (field_dic.intValue, ctx ));
            dic.Pop();
            // The remaining keys are optional, and a field keeps its current value when its key is
            // absent.
            if ( dic.TryPush( __id ))
            {
                field_dic = dic;
                id = field_dic.intValue;
                dic.Pop();
            }
            if ( dic.TryPush( __m_value ))
            {
                field_dic = dic;
                m_value = new XorInt (field_dic.intValue, ctx );
                dic.Pop();
            }
            if ( dic.TryPush( __incrementable ))
            {
                field_dic = dic;
                incrementable = field_dic.boolValue;
                dic.Pop();
            }
        }

        public override string GetDescription()
        {
            return string.Empty;
        }

        /// <summary>
        /// アイコン画像名を取得します
        /// </summary>
        public override SpriteRepresentation GetIcon()
        {
            return null;
        }

        /// <summary>
        /// GetCurrentValue
        /// </summary>
        public override int GetCurrentValue(UserModel user)
        {
            // Requires m_group to be set, because its Value is read directly.
            return user.missions.GetCompleteBuildingStoreCategoryCount(m_group.Value);
        }

        // ---------------------------------------------
        // Private 
        [SerializableField("categoryGroupId")]
        protected Def<StoreCategoryGroupDef>.Ref m_group;
    }
}
