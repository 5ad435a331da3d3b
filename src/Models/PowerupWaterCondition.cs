/*
 * A placement condition that is met once any owned building has water and is connected to a water
 * enhancer. The target is fixed at 1, so the current value is only ever 0 or 1. Deserialize reads
 * only the three base keys.
 */
using System.Linq;

namespace President.Models {
    [StaticSerializable]
    [SubClassAttribute(ConditionType.POWERUP_WATER)]
    public class PowerupWaterCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition {
        
        private static DicKey __id = new DicKey("id");
        private static DicKey __m_value = new DicKey("value");
        private static DicKey __incrementable = new DicKey("incrementable");
        
        public PowerupWaterCondition() {
        }
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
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
            return GameString.GetString(Message.Common_msg.MISSION_TRIGGER_POWERUP_WATER);
        }
        
        public override int GetTargetValue() {
            // The target is fixed at 1, so value plays no part in the check; the condition is
            // either reached or not.
            return 1;
        }
        
        public override int GetCurrentValue(UserModel user) {
            // With two watered buildings, one connected to an enhancer, Any finds the connected
            // one and returns 1. If no building is watered and connected, it returns 0.
            return user.buildings.Own(user).Any(x => x.hasWater && x.isConnectedToWaterEnhancer) ? 1 : 0;
        }
        
        public BuildingModel GetTarget(UserModel user) {
            // Checks only hasWater, not the enhancer connection, so it can return a building that
            // is already connected. It returns null when no owned building has water.
            return user.buildings.Own(user).FirstOrDefault(x => x.hasWater);
        }
    }
}
