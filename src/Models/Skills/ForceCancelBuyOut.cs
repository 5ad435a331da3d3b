/*
 * Active skill, only for multiplay sessions, that collects the user's buildings currently targeted
 * by a buyout in the session. It sends their hashes and versions to the user's
 * forceCancelBuyoutBySkill. HasEffect and Invoke share GetInfo and both require at least one
 * targeted building. With none, Invoke shows the first not-invokable message and calls
 * PrepareActiveSkill.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.Defs;using President.Models.Skills;

namespace President.Models.Skills
{
    [StaticSerializable]
    [SubClass(SkillType.FORCE_CANCEL_BUY_OUT)]
    public class ForceCancelBuyOut : DefalutBuildingActiveSkill
    {
        public override string GetDescription()
        {
            return string.Format(descDef.description, skillParam.value);
        }

        public override SkillTargetType skillTargetType
        {
            get { return SkillTargetType.NONE; }
        }

        public override bool HasEffect(UserModel user, BuildingModel building)
        {
            return GetInfo(user, building).first.Count > 0;
        }

        /// <summary>
        /// Returns two parallel lists: the hash and the version at the same index describe the same
        /// building, so both lists always have equal length.
        /// </summary>
        CTuple<List<string>, List<int>> GetInfo(UserModel user, BuildingModel building)
        {
            var hashList    = new List<string>();
            var versionList = new List<int>();

            List<BuildingModel> buildingModels;
            // Team play looks at the team's buildings, indexed by the user object. Otherwise only
            // the user's own buildings, keyed by user.id, are checked.
            if (Session.current.isTeamMulti)
            {
                buildingModels = user.buildings.teamBuildings[user];
            }
            else
            {
                buildingModels = user.buildings.userBuildings[user.id];
            }
            foreach (var item in buildingModels)
            {
                if (!Session.current.buyouts.IsTargeting(item))
                    continue;
                hashList.Add(item.hash);
                versionList.Add(item.version);
            }
            return CTuple.Create(hashList, versionList);
        }

        public override void Invoke(UserModel user, BuildingModel building)
        {
            var tmp       = GetInfo(user, building);
            var hashList  = tmp.first;
            var verList   = tmp.second;
            if (hashList.Count() == 0)
            {
                var messages = descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog(messages, () => { });
                building.PrepareActiveSkill();
                return;
            }
            // Both lists are passed together, so the callee receives each building's version
            // alongside its hash.
            user.forceCancelBuyoutBySkill(building, hashList, verList);
        }

        public override bool IsInvocable(UserModel invoker, BuildingModel building)
        {
            return Session.current.isMulti;
        }

        public override bool IsActive()
        {
            return Session.current.isMulti;
        }
    }
}
