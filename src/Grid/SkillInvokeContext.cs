using System;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
    /// <summary>
    /// What a staff effect needs to play an active skill: the invoking building, the buildings it
    /// affects and the callbacks run when the effect is prepared and when it completes. Sent with
    /// UserModel.EventType.SKILL_INVOKE.
    /// </summary>
    public class SkillInvokeContext
    {
        public SkillInvokeContext(BuildingModel invokeBuilding, List<BuildingModel> targets, Action onPrepare = null, Action onComplete = null)
        {
            this.invokeBuilding = invokeBuilding;
            this.targetBuildings = targets ?? new List<BuildingModel>();
            this.OnPrepare = onPrepare;
            this.OnComplete = onComplete;
            this.invokeUserModel = invokeBuilding.user.GetValue(Session.current);
            this.showCutInEffect = true;
        }

        public BuildingModel invokeBuilding { get; private set; }

        public List<BuildingModel> targetBuildings { get; private set; }

        /// <summary>
        /// Owner of the invoking building, resolved when the context is made.
        /// </summary>
        public UserModel invokeUserModel { get; private set; }

        public Action OnPrepare { get; private set; }

        public Action OnComplete { get; private set; }

        /// <summary>
        /// Coins the skill hands out, for the coin counting effect; null when it gives none.
        /// </summary>
        public CoinReward coinReward { get; set; }

        /// <summary>
        /// Effect duration of skills that last for a while.
        /// </summary>
        public TimeSpan time { get; set; }

        public bool showCutInEffect { get; set; }

        public bool useEffectLayer { get; set; }

        /// <summary>
        /// The specialist shown by the effect: the one of the invoking building's active skill.
        /// </summary>
        public virtual StaffDef staff
        {
            get { return invokeBuilding.def.activeSkill.descDef.staff; }
        }
    }
}
