/*
 * Makes a mob-event condition progress when a balloon is opened, optionally only for one mob def,
 * and ignores mobs that already carry a mission. Deserialize reads four keys, each only if TryPush
 * finds it, with a Pop after each so the next key is looked up at the same level.
 */
using System;


using President.Models.Defs;

namespace President.Models {
    [SubClassAttribute(ConditionType.MOB_BALLOON)]
    [StaticSerializable]
    public class MobBallonCondition : MobCondition, IStaticSerializable {
        
        /// <summary>
        /// The key strings match the SerializableField names, so "mobId" feeds m_mob declared in
        /// MobCondition.
        /// </summary>
        private static DicKey __m_mob = new DicKey("mobId");
        private static DicKey __id = new DicKey("id");
        private static DicKey __m_value = new DicKey("value");
        private static DicKey __incrementable = new DicKey("incrementable");
        
        public MobBallonCondition() {
        }
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
            if (dic.TryPush(__m_mob)) {
                // When mobId is present but null, m_mob is set to null, so mob is null. That lets
                // MobCondition.CanProgress accept any mob and makes GetDescription pick the _ANY
                // message.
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
            string format = GameString.GetString(mob == null
                ? Message.Common_msg.MISSION_TRIGGER_MOB_BALLOON_ANY
                : Message.Common_msg.MISSION_TRIGGER_MOB_BALLOON);
            // The same value is both the format argument and the count handed to AddPlural, so the
            // wording follows the number shown. For value 1 the count is 1, and for value 3 it is
            // 3.
            return StringExtensions.AddPlural(string.Format(format, value), value, string.Empty);
        }
        
        public override bool CanProgress(object param) {
            MobController.MobEvent mobEvent = param as MobController.MobEvent;
            // These event checks run before base.CanProgress, so the mob-def filter and the
            // TargetUserCondtion logic only see balloon openings on mobs whose mission is null.
            if (mobEvent == null || mobEvent.type != MobController.MobEvent.Type.OPEN_BALLOON || mobEvent.mob.mission != null) {
                return false;
            }
            return base.CanProgress(param);
        }
    }
}
