/*
 * Rate-based counterpart of the fixed-time skill: it reads an integer rate from its parameters and
 * uses the same session-wide target scan. Invoke delegates to
 * UserModel.BoostCompletePercentBuildings, and falls back to an alert plus PrepareActiveSkill when
 * no building in the effect area qualifies.
 */
using UnityEngine;
using System;
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.BOOST_BUILDING_COMPLETE_TIME_BY_RATE)]
	[StaticSerializable, Serializable]
	public class BoostBuildingCompleteTimeSKillPercent : BuildingActiveSkill
	{
		[Serializable]
		public class BuildingsSkillParam
		{
			[SerializableField("rate", "時短割合")]
			protected int m_rate;
			public int rate
			{
				get{ return m_rate; }
			}
		}

		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
		public BuildingsSkillParam skillParam
		{
			get{ return m_skillParam; }
		}

		public override string GetDescription()
		{
			// The integer rate is inserted into {0} as a plain number, so any percent sign must
			// come from the description text.
			return string.Format(descDef.description, skillParam.rate);
		}

		public override bool HasEffect(UserModel user, BuildingModel building)
		{
			var buildings = Session.current.buildings;
			// Targets are buildings still under construction, or promoting with an uncompletable
			// promotion, that collide with this building's effect area. An empty session yields
			// false.
			var targets = buildings
				.Where(x => !x.isCompletable && !x.completed || (x.isPromoting && !x.isPromotionCompletable))
				.Where(x => building.GetEffectArea().IsCollided(x.GetArea()));
			return targets.Any();
		}

		public override void Invoke (UserModel user, BuildingModel building)
		{
			if(HasEffect(user, building) == false)
			{
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => {});
				building.PrepareActiveSkill();
				return;
			}
			user.BoostCompletePercentBuildings(building);
		}
	}
}
