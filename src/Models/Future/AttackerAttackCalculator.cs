/*
 * Schedules and carries out attacks. GetNextEvent picks, from attackers that have a live owner,
 * are unlocked, hold a valid target and are ready, the one whose next attack time is earliest, and
 * turns it into an event. Take then handles every such attacker that shares that time in one
 * batch. The owner attacks the building target, the defender target, or both. The event is cached
 * per frame, and each Take clears that cache.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models.Future
{
    public class AttackerAttackCalculator : ProxyableCalculator<AttackerModel>
    {
        protected Session currentSession
        {
            get
            {
                return Session.current;
            }
        }

        protected override void Take(AttackerModel context)
        {
            // Batching by equal next-attack time means simultaneous attacks resolve in one Take
            // rather than needing one event each.
            var sameAttackTimeAttackers = GetTargetAttackers().Where(x => x.GetNextAttackableAt() == context.GetNextAttackableAt());
            var protectedCollection = sameAttackTimeAttackers.ProtectFromRemove(Session.current.attackers);
            foreach (var attacker in protectedCollection)
            {
                // Eligibility is checked again per attacker, since attacks made earlier in this
                // loop can change the session state that IsTarget reads.
                if (IsTarget(attacker))
                {
                    ProcessAttacker(attacker);
                }
            }
            // Dropping the cache makes the next GetNextEvent recompute even within the same frame,
            // because the attacks just made can change which attacker comes next.
            cachedEvent = null;
        }

        private void ProcessAttacker(AttackerModel context)
        {
            var owner = context.owner.GetValue(currentSession);
            var buildingTarget = context.GetTargetBuilding(currentSession.buildings);
            var attackerTarget = context.GetTargetAttacker(currentSession.attackers);
            // The two checks are independent, so an attacker that has both a building and a
            // defender target attacks both in one pass.
            if (buildingTarget != null)
            {
                owner.AttackBuilding(context, context.GetTargetBuildings(currentSession));
            }
            if (attackerTarget != null)
            {
                owner.AttackDefender(context, new List<AttackerModel> { attackerTarget });
            }
        }

        private bool IsTarget(AttackerModel attacker)
        {
            return attacker.HasValidTarget(currentSession) && attacker.IsReadyForAttack(currentSession);
        }

        private IEnumerable<AttackerModel> GetTargetAttackers()
        {
            return Session.current.attackers
                .Where(x => x.owner.GetValue(Session.current) != null)
                .Unlocked()
                .Where(x => IsTarget(x));
        }

        protected override Event GetNextEvent()
        {
            // A cached event is reused only if it was computed in this same frame and is not null.
            if (lastGetEventFrame == Time.frameCount && cachedEvent != null)
            {
                return cachedEvent;
            }
            lastGetEventFrame = Time.frameCount;
            var attacker = this.GetTargetAttackers()
                .MinOrDefault(x => x.GetNextAttackableAt());
            // With no eligible attacker, Never is returned, so this calculator schedules nothing.
            var value = attacker == null ? Never : new Event(attacker.GetNextAttackableAt(), attacker);
            cachedEvent = value;
            return value;
        }

        private Takable<AttackerModel>.Event cachedEvent;
        /// <summary>
        /// Starts at -1 so that the first call can never match Time.frameCount and hit the cache.
        /// </summary>
        private int lastGetEventFrame = -1;
    }
}
