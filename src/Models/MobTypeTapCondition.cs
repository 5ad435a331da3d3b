/*
 * Makes a condition progress when the player taps a mob whose def type equals mobType, optionally
 * narrowed further to one mob def by the base filter. Deserialize reads mobType and mobTypeName
 * unconditionally, then the four optional keys through TryPush. GetDescription uses the translated
 * type name and the value.
 */
using System;


using President.Models;
using President.Models.Defs;

namespace President.Models {
    [SubClassAttribute(ConditionType.MOB_TYPE_TAP)]
    [StaticSerializable]
    public class MobTypeTapCondition : MobCondition, IStaticSerializable {
        /// <summary>
        /// Compared against mobEvent.mob.def.type in CanProgress.
        /// </summary>
        [SerializableFieldAttribute("mobType")]
        protected MobType mobType;
        /// <summary>
        /// Used only as display text in GetDescription.
        /// </summary>
        [SerializableFieldAttribute("mobTypeName")]
        protected TranslateModel mobName;
        
        private static DicKey __mobType = new DicKey("mobType");
        private static DicKey __mobName = new DicKey("mobTypeName");
        private static DicKey __m_mob = new DicKey("mobId");
        private static DicKey __id = new DicKey("id");
        private static DicKey __m_value = new DicKey("value");
        private static DicKey __incrementable = new DicKey("incrementable");
        
        public MobTypeTapCondition() {
        }
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
            // These two keys are read with Push rather than TryPush, so unlike the keys below they
            // are not skipped when absent.
            IDeserializationRoot node = dic.Push(__mobType);
            mobType = (MobType)ObjSerializer.DeserializeEnum(ctx, typeof(MobType), node);
            // Each Pop pairs with the preceding Push so that the next key is found from the same
            // parent.
            dic.Pop();
            node = dic.Push(__mobName);
            mobName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
            dic.Pop();
            if (dic.TryPush(__m_mob)) {
                // When mobId is present but null, m_mob is left null, so only the type check
                // limits which mobs count.
                m_mob = !dic.isNull ? new Def<MobDef>.Ref(new XorInt(dic.intValue, ctx)) : null;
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
        
        public override string GetDescription() {
            string format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_MOB_TYPE_TAP);
            // mobName is cast to string through a conversion on TranslateModel. Unlike the sibling
            // mob conditions, no AddPlural is applied here.
            return string.Format(format, (string)mobName, value);
        }
        
        public override bool CanProgress(object param) {
            MobController.MobEvent mobEvent = param as MobController.MobEvent;
            // When m_mob is also set, an event must pass both this type test and the def test in
            // MobCondition.CanProgress. A mob of the wrong type is rejected even if it is the
            // named def.
            if (mobEvent == null || mobEvent.type != MobController.MobEvent.Type.TAP || mobEvent.mob.def.type != mobType) {
                return false;
            }
            return base.CanProgress(param);
        }
    }
}
