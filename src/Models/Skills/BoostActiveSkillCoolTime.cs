/*
 * Active skill aimed at nearby buildings whose active skill cannot be invoked yet. A target's area
 * must collide with the invoking building's effect area, and targets carrying this same skill type
 * are excluded. HasEffect and Invoke share GetTargetBuildingList, so the availability check and
 * the invocation always apply the same filter. When there are no targets, Invoke shows the first
 * not-invokable staff message and calls PrepareActiveSkill on the invoking building.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.Defs;using President.Models.Skills;

namespace President.Models.Skills
{
	[StaticSerializable]
    [SubClass(SkillType.BOOST_ACTIVE_SKILL_COOL_TIME)]
	public class BoostActiveSkillCoolTime : BuildingActiveSkill
	{
		public class BuildingsSkillParam
		{
			
		}

		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
        public BuildingsSkillParam skillParam { get { return m_skillParam; } }

		public override string GetDescription()
		{
			return string.Format(this.descDef.description);
		}

		public override bool HasEffect(UserModel user, BuildingModel building)
		{
            return GetTargetBuildingList(user, building).Any();
		}

        IEnumerable<BuildingModel> GetTargetBuildingList(UserModel user, BuildingModel building)
        {
            IEnumerable<BuildingModel> list = Enumerable.Empty<BuildingModel>();
            // In team multiplay the candidates come from the team's buildings and must also pass
            // HasActiveSkill. Otherwise they come from the session's activeSkillBuildings for the
            // user, where that extra check is not made.
            if (Session.current.isTeamMulti)
            {
                list = user.buildings.teamBuildings[user]
                    .Where(x => x.HasActiveSkill() && !(x.def.activeSkill is BoostActiveSkillCoolTime))
                    .Where(x => !x.CanInvokeActiveSkill())
                    .Where(x => building.GetEffectArea().IsCollided(x.GetArea()));
            }
            else
            {
                list = Session.current.buildings.activeSkillBuildings[user]
                    .Where(x => !(x.def.activeSkill is BoostActiveSkillCoolTime))
                    .Where(x => !x.CanInvokeActiveSkill())
                    .Where(x => building.GetEffectArea().IsCollided(x.GetArea()));
            }
            // The query is lazy, so each Any() call re-reads the source collection and calls
            // GetEffectArea again for every element.
            return list;
        }

		public override void Invoke(UserModel user, BuildingModel building)
		{
            // The list is recomputed here instead of being kept from HasEffect, so it reflects the
            // building states at the moment of invocation.
            if (this.GetTargetBuildingList(user, building).Any())
            {
                user.GetBoostActiveSkillCoolTimeActiveSkill(building);
            } 
            else
            {
                var messages = this.descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog(messages, () => { });
                building.PrepareActiveSkill();
            }
		}
	}
}
