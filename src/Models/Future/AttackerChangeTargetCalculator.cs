/*
 * Gives new targets to attackers whose current target is no longer valid. GetNextEvent fires at
 * the current time as soon as any eligible attacker lacks a valid target, and Take then processes
 * all such attackers at once. Defenders and units able to counterattack first look for a living
 * enemy unit. Failing that, non-defenders look for another building. Any unit left without a
 * target is finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Future
{
    public class AttackerChangeTargetCalculator : ProxyableCalculator<AttackerModel>
    {
        protected override void Take(AttackerModel attacker)
        {
            var attackers = GetTargetAttackers()
                .ProtectFromRemove(Session.current.attackers);
            var owner = attacker.owner.GetValue(Session.current);
            foreach (var x in attackers)
            {
                ProcessAttacker(x);
            }
        }

        private void ProcessAttacker(AttackerModel attacker)
        {
            var owner = attacker.owner.GetValue(Session.current);
            var buildings = Session.current.buildings;
            var attackers = Session.current.attackers;
            if (attacker.def.canCounterattack || attacker.IsDefender)
            {
                AttackerModel newTarget = null;
                // Defenders search the attackers of their own defense type, and all other units
                // search the defenders of it.
                var enemies = attacker.IsDefender ? attackers.GetDefenceTypeAttackers(attacker.def.defenseType) : attackers.GetDefenceTypeDefenders(attacker.def.defenseType);
                // Candidates must be alive and on another user or team, and non-defenders must
                // also be within searchRange. The nearest three are kept and Choose picks among
                // them. Example: enemies at distances 2, 5, 7 and 9 with searchRange 8 give 2, 5
                // and 7.
                newTarget = enemies
                    .Where(x => x.hp > 0)
                    .Where(x => !x.owner.IsSameUserOrTeam(attacker.owner))
                    .Where(x => attacker.IsDefender || (attacker.gridPos - x.gridPos).magnitude < attacker.def.searchRange)
                    .OrderBy(x => (attacker.gridPos - x.gridPos).magnitude)
                    .Take(3)
                    .Choose();
                if (newTarget != null)
                {
                    owner.ChangeTargetDefender(attacker, newTarget);
                    // Returning here skips the building search once a unit target is found.
                    return;
                }
            }
            if (!attacker.IsDefender)
            {
                BuildingModel newTarget = null;
                var hasAttackableBuildings = false;
                // In a multiplayer session the buildings checked are those of the first opposite
                // team. Otherwise the owner's own attackables entry is used.
                if (Session.current.isMulti)
                {
                    var targetTeam = Session.current.GetOppositeTeams(owner).FirstOrDefault();
                    hasAttackableBuildings = buildings.attackables[(IHasTeamId)targetTeam].HasAttackableBuildings(new[] { attacker.def });
                }
                else
                {
                    hasAttackableBuildings = buildings.attackables[owner].HasAttackableBuildings(new[] { attacker.def });
                }
                if (hasAttackableBuildings)
                {
                    newTarget = attacker.GetNextTargetBuilding(buildings);
                }
                // Reached when no attackable building exists or none was returned; the unit is
                // finished with 0f.
                if (newTarget == null)
                {
                    owner.Finish(attacker, 0f);
                }
                else
                {
                    owner.ChangeTarget(attacker, newTarget);
                }
            }
            else
            {
                // A defender that found no enemy unit has no building fallback, so it is finished.
                owner.Finish(attacker, 0f);
            }
        }

        private IEnumerable<AttackerModel> GetTargetAttackers()
        {
            var buildings = Session.current.buildings;
            return Session.current.attackers
                .Where(x => x.owner.GetValue(Session.current) != null)
                .Unlocked()
                .Where(x => !x.HasValidTarget(Session.current));
        }

        protected override Event GetNextEvent()
        {
            // Any one eligible attacker is enough to raise the event, since Take handles all of
            // them.
            var attacker = GetTargetAttackers().FirstOrDefault();
            if (attacker != null)
            {
                // Using the current time makes the retargeting happen immediately rather than at a
                // scheduled moment.
                return new Event(TimeProvider.time, attacker);
            }
            return Never;
        }
    }
}
