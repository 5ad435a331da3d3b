/*
 * Active skill whose parameter is a TimeSpan and whose work is done by
 * UserModel.BoostCompleteBuildings. HasEffect scans every building in the current session for one
 * still being built or promoted that overlaps the owning building's effect area. Invoke applies
 * the skill only when such a building exists.
 */
using UnityEngine;
using System;
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// アクティブスキル
	/// 時短スキル
	/// </summary>
	[SubClass(SkillType.BOOST_BUILDING_COMPLETE_TIME)]
	[StaticSerializable, Serializable]
	public class BoostBuildingCompleteTimeSKill : BuildingActiveSkill
	{
		[Serializable]
		public class BuildingsSkillParam
		{
			[SerializableField("time", "時短時間")]
			protected TimeSpan m_time;
			public TimeSpan time
			{
				get{ return m_time; }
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
			// The TimeSpan fills {0} with its default format, so five minutes appears as 00:05:00.
			return string.Format(descDef.description, skillParam.time);
		}

		public override bool HasEffect(UserModel user, BuildingModel building)
		{
			var buildings = Session.current.buildings;
			// && binds tighter than ||, so a building qualifies if it is neither completable nor
			// completed, or if it is promoting and its promotion is not yet completable. A
			// completed building that is not promoting never qualifies.
			var targets = buildings
				.Where(x => !x.isCompletable && !x.completed || (x.isPromoting && !x.isPromotionCompletable))
				.Where(x => building.GetEffectArea().IsCollided(x.GetArea()));
			return targets.Any();
		}

		public override void Invoke (UserModel user, BuildingModel building)
		{
			// Invoke repeats the HasEffect check itself. A call with no target shows the first
			// not-invokable message and hands the building to PrepareActiveSkill instead of
			// boosting.
			if(HasEffect(user, building) == false)
			{
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => {});
				building.PrepareActiveSkill();
				return;
			}
			user.BoostCompleteBuildings(building);
		}
	}
}
