/*
 * A placement condition that is met when no owned COMPLETED building matching the target def or
 * type has a COMPLETED building matching the supporter def or type among its supporters. GetTarget
 * returns the first building that breaks this rule, and GetCurrentValue is 1 only when there is
 * none. Owning no target building at all therefore counts as met. value is read but not used in
 * the check.
 */
using System.Linq;

using President.Models;
using President.Models.Defs;

namespace President.Models {
    [SubClassAttribute(ConditionType.UNSUPPORTED_BUILDING)]
    [StaticSerializable]
    public class UnsupportedBuildingCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition {
        /// <summary>
        /// Four optional refs. Deserialize leaves a ref null when its key carries null, and each
        /// pair of id and type ref feeds one BuildingMatcher.
        /// </summary>
        [OptionalAttribute]
        [SerializableFieldAttribute("targetId")]
        protected Def<BuildingDef>.Ref m_target;
        [OptionalAttribute]
        [SerializableFieldAttribute("targetType")]
        protected Def<BuildingTypeDef>.Ref m_targetType;
        [SerializableFieldAttribute("supporterId")]
        [OptionalAttribute]
        protected Def<BuildingDef>.Ref m_supporter;
        [OptionalAttribute]
        [SerializableFieldAttribute("supporterType")]
        protected Def<BuildingTypeDef>.Ref m_supporterType;
        
        private static DicKey __m_target = new DicKey("targetId");
        private static DicKey __m_targetType = new DicKey("targetType");
        private static DicKey __m_supporter = new DicKey("supporterId");
        private static DicKey __m_supporterType = new DicKey("supporterType");
        private static DicKey __id = new DicKey("id");
        private static DicKey __m_value = new DicKey("value");
        private static DicKey __incrementable = new DicKey("incrementable");
        
        public UnsupportedBuildingCondition() {
        }
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
            if (dic.TryPush(__m_target)) {
                // A present but null key yields a null ref instead of a Ref built from the int.
                m_target = !dic.isNull ? new Def<BuildingDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
                dic.Pop();
            }
            if (dic.TryPush(__m_targetType)) {
                m_targetType = !dic.isNull ? new Def<BuildingTypeDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
                dic.Pop();
            }
            if (dic.TryPush(__m_supporter)) {
                m_supporter = !dic.isNull ? new Def<BuildingDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
                dic.Pop();
            }
            if (dic.TryPush(__m_supporterType)) {
                m_supporterType = !dic.isNull ? new Def<BuildingTypeDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
                dic.Pop();
            }
            if (dic.TryPush(__id)) {
                id = dic.intValue;
                dic.Pop();
            }
            if (dic.TryPush(__m_value)) {
                m_value = new XorInt(dic.intValue, ctx);
                dic.Pop();
            }
            if (dic.TryPush(__incrementable)) {
                incrementable = dic.boolValue;
                dic.Pop();
            }
        }
        
        protected BuildingMatcher target {
            // Built anew on each access from the current refs, always requiring COMPLETED.
            get { return new BuildingMatcher(m_target, m_targetType, BuildingMatcherState.COMPLETED); }
        }
        
        protected BuildingMatcher supporter {
            get { return new BuildingMatcher(m_supporter, m_supporterType, BuildingMatcherState.COMPLETED); }
        }
        
        public override string GetDescription() {
            string format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_UNSUPPORT_BUILDING);
            // Unlike the supporting condition, value is not passed to the format.
            return string.Format(format, target.GetMatchName(), supporter.GetMatchName());
        }
        
        public BuildingModel GetTarget(UserModel user) {
            // Yields the first target building that still has a matching supporter. With T1 having
            // no matching supporter and T2 having one, it returns T2, and GetCurrentValue gives 0.
            return target.GetAll(user.buildings.Own(user)).FirstOrDefault(b => supporter.FirstOrDefault(b.supporters) != null);
        }
        
        public override int GetTargetValue() {
            // Fixed at 1, so progress is the yes-or-no state from GetCurrentValue.
            return 1;
        }
        
        public override int GetCurrentValue(UserModel user) {
            // An empty building list or targets with no matching supporters give 1. One target
            // that still has a matching supporter gives 0.
            return GetTarget(user) == null ? 1 : 0;
        }
    }
}
