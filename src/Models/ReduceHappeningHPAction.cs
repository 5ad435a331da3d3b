/*
 * Uses a building's active skill to lower the HP of happenings. The happening IDs and the damage
 * amount are fixed when the action is built. Execution damages the matching happenings and starts
 * the skill's cool time.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Skills;


namespace President.Models
{
	[PresidentAction(ActionType.BuildingSkill_reduceHappeningHp)]
	[MultiPlayAction(false)]
	public class ReduceHappeningHPAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("userHappeningIds")]
		protected List<int> m_userHappeningIds;

		[SerializableField("reduceValue")]
		protected int m_reduceValue;
		Defs.HappeningType happeningType;

		public ReduceHappeningHPAction() {}
		public ReduceHappeningHPAction(BuildingModel building) : base(building)
		{
			ReduceHappeningHpSkill skill = building.def.activeSkill as ReduceHappeningHpSkill;
			
			// The IDs and the reduce value are captured here and serialized, so execution does not
			// read the skill again.
			m_userHappeningIds = building.GetRescueBuildings().Select(x => x.happening.userHappeningId).ToList();
			m_reduceValue = (int)skill.skillParam.value;
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			// Happenings no longer in the session are skipped, and each remaining one is hit once.
			// For example, IDs [3, 7] with session happenings 3 and 9 damage only happening 3.
			var happenings = currentSession.happenings.Where(x => m_userHappeningIds.Contains(x.userHappeningId)).ToArray();
			foreach(var hp in happenings) {
				hp.Damage(m_reduceValue);
			}

			this.GetValue(user.buildings).SetActiveSkillCoolTimeStart(time);
			this.GetValue(user.buildings).IsDisplayingActiveSkillBalloon = false;
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class ReduceHappeningHPActionExtensions
	{
		public static ReduceHappeningHPAction ReduceHappeningHPSkill(this UserModel user, BuildingModel building)
		{
			ReduceHappeningHPAction action = new ReduceHappeningHPAction(building);
			return user.Execute(action);
		}
	}
}
