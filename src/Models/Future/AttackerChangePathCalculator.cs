/*
 * Re-routes attackers that have no valid path to their building target. GetNextEvent selects, from
 * attackers with a live owner that are unlocked, hold a valid building target and lack a valid
 * path, the one with the earliest change-path time. Take re-paths every eligible attacker that has
 * that same time. All the path searches in one batch share a single cost map.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models.Future
{
    public class AttackerChangePathCalculator : ProxyableCalculator<AttackerModel>
    {
        protected override void Take(AttackerModel attacker)
        {
            var changePathTime = attacker.GetNextChangePathTime();
            var attackers = GetTargetAttackers().Where(x => x.GetNextChangePathTime() == changePathTime).ProtectFromRemove(Session.current.attackers);
            // A new map is made per Take. The same dictionary is passed to each search in the
            // batch, so any entries one search records are visible to the searches after it.
            var cost = new Dictionary<Vector2, int>();
            foreach (var x in attackers)
            {
                ProcessAttacker(x, cost);
            }
        }

        private void ProcessAttacker(AttackerModel attacker, Dictionary<Vector2, int> cost)
        {
            var owner = attacker.owner.GetValue(Session.current);
            owner.ChangePath(attacker, attacker.SearchPathToTarget(Session.current, cost));
        }

        private IEnumerable<AttackerModel> GetTargetAttackers()
        {
            var buildings = Session.current.buildings;
            return Session.current.attackers
                .Where(x => x.owner.GetValue(Session.current) != null)
                .Unlocked()
                .Where(x => x.HasValidTarget(Session.current))
                .Where(x => x.GetTargetBuilding(buildings) != null)
                .Where(x => !x.HasValidPath());
        }

        protected override Event GetNextEvent()
        {
            var attacker = GetTargetAttackers().MinOrDefault(x => x.GetNextChangePathTime());
            if (attacker != null)
            {
                var time = attacker.GetNextChangePathTime();
                return new Event(time, attacker);
            }
            return Never;
        }
    }
}
