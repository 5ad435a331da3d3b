/*
 * A placement condition that is met when one owned building matching the supporting def or type,
 * in COMPLETED state, has at least value COMPLETED buildings matching the supported def or type
 * among its supportings. Matchers are rebuilt from the four optional refs on each access. The
 * target is fixed at 1, so value is the per-building count needed, not the mission target.
 * GetTarget points at the first matching supporting building.
 */
using System;

using System.Linq;

using President.Models;
using President.Models.Defs;

namespace President.Models {
    [StaticSerializable]
    [SubClassAttribute(ConditionType.SUPPORTING_BUILDING)]
    public class SupportingBuildingCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition {
        /// <summary>
        /// All four refs are optional, and Deserialize sets a ref to null when its key carries
        /// null. Each pair of id and type ref feeds one BuildingMatcher.
        /// </summary>
        [OptionalAttribute]
        [SerializableFieldAttribute("supportingId")]
        protected Def<BuildingDef>.Ref m_supporting;
        [OptionalAttribute]
        [SerializableFieldAttribute("supportingType")]
        protected Def<BuildingTypeDef>.Ref m_supportingType;
        [OptionalAttribute]
        [SerializableFieldAttribute("supportedId")]
        protected Def<BuildingDef>.Ref m_supported;
        [SerializableFieldAttribute("supportedType")]
        [OptionalAttribute]
        protected Def<BuildingTypeDef>.Ref m_supportedType;
        
        private static DicKey __m_supporting = new DicKey("supportingId");
        private static DicKey __m_supportingType = new DicKey("supportingType");
        private static DicKey __m_supported = new DicKey("supportedId");
        private static DicKey __m_supportedType = new DicKey("supportedType");
        private static DicKey __id = new DicKey("id");
        private static DicKey __m_value = new DicKey("value");
        private static DicKey __incrementable = new DicKey("incrementable");
        
        public SupportingBuildingCondition() {
        }
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
            if (dic.TryPush(__m_supporting)) {
                // A present but null key yields a null ref instead of a Ref built from the int.
                m_supporting = !dic.isNull ? new Def<BuildingDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
                dic.Pop();
            }
            if (dic.TryPush(__m_supportingType)) {
                m_supportingType = !dic.isNull ? new Def<BuildingTypeDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
                dic.Pop();
            }
            if (dic.TryPush(__m_supported)) {
                m_supported = !dic.isNull ? new Def<BuildingDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
                dic.Pop();
            }
            if (dic.TryPush(__m_supportedType)) {
                m_supportedType = !dic.isNull ? new Def<BuildingTypeDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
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
        
        protected BuildingMatcher supporting {
            // Built anew on every access, so after Deserialize changes the refs they apply at
            // once. Both matchers require COMPLETED.
            get { return new BuildingMatcher(m_supporting, m_supportingType, BuildingMatcherState.COMPLETED); }
        }
        
        protected BuildingMatcher supported {
            get { return new BuildingMatcher(m_supported, m_supportedType, BuildingMatcherState.COMPLETED); }
        }
        
        public override string GetDescription() {
            string format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SUPPORT_BUILDING);
            // Takes three arguments: the supporting name, the supported name, then the required
            // count value.
            return string.Format(format, supporting.GetMatchName(), supported.GetMatchName(), value);
        }
        
        public BuildingModel GetTarget(UserModel user) {
            // Returns the first owned supporting match whether or not it already has enough
            // supportings, or null if there is none.
            return supporting.FirstOrDefault(user.buildings.Own(user));
        }
        
        public override int GetTargetValue() {
            // Fixed at 1, so GetCurrentValue reports a yes-or-no state.
            return 1;
        }
        
        public override int GetCurrentValue(UserModel user) {
            // Counts are per supporting building, not summed. With value 2, building A with 1
            // supported match and building B with 3 gives 1 through B, while A with 1 and C with 1
            // gives 0.
            bool done = supporting.GetAll(user.buildings.Own(user)).Any(x => supported.GetAll(x.supportings).Count() >= value);
            return done ? 1 : 0;
        }
    }
}
