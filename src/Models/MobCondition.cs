/*
 * Abstract base for conditions driven by MobController.MobEvent. It holds an optional mob filter,
 * rejects non-mob events and events for other mob defs, then defers to TargetUserCondtion.
 * Subclasses add their event-type checks before calling this CanProgress.
 */
using System;

using System.Linq;

using President.Models;
using President.Models.Defs;

namespace President.Models {
    public abstract class MobCondition : TargetUserCondtion {
        [OptionalAttribute]
        [SerializableFieldAttribute("mobId")]
        protected Def<MobDef>.Ref m_mob;
        
        protected MobCondition() {
        }
        
        public MobDef mob {
            // A null m_mob gives a null mob, which the checks below treat as matching any mob.
            get { return m_mob == null ? null : m_mob.Value; }
        }
        
        public override SpriteRepresentation GetIcon() {
            return null;
        }
        
        public override bool CanProgress(object param) {
            MobController.MobEvent mobEvent = param as MobController.MobEvent;
            if (mobEvent == null) {
                return false;
            }
            // The filter applies only when a mob is set; it compares the event mob's def against
            // it with !=.
            if (mob != null && mob != mobEvent.mob.def) {
                return false;
            }
            return base.CanProgress(param);
        }
        
        public override int GetCurrentValue(UserModel user) {
            // Always returns 0 whatever the user's state, so shown progress comes from
            // mission.GetProgress instead.
            return 0;
        }
        
        public override string GetProgressDescription(MissionModel mission) {
            string format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_MOB_PROGRESS);
            // Negative progress is clamped to 0 and so is the result. With a target of 5: progress
            // 2 gives 3, progress 7 gives 0, and progress -1 gives 5.
            int remaining = Math.Max(0, GetTargetValue() - Math.Max(0, mission.GetProgress(this).value));
            return StringExtensions.AddPlural(string.Format(format, remaining), remaining, string.Empty);
        }
    }
}
