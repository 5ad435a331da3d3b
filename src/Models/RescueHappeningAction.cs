using System.Collections.Generic;
using System.Linq;
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// Skill that sends help to the happenings in reach of a building: the skill's staff member
	/// supports each of them. The happenings it helps are fixed when the skill is used; how each
	/// one ends comes with the happening's own actions.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_happeningSupport)]
	[MultiPlayAction(false)]
	public class RescueHappeningAction : BuildingAction
	{
		[SerializableField("userHappeningIds")]
		protected List<int> m_userHappeningIds = new List<int>();

		public RescueHappeningAction() : base() {}
		public RescueHappeningAction(BuildingModel building)
			: base(building)
		{
			m_userHappeningIds = building.GetRescueBuildings().Select(x => x.happening.userHappeningId).ToList();
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var targets = currentSession.buildings
				.Where(x => x.hasHappening && m_userHappeningIds.Contains(x.happening.userHappeningId))
				.ToList();

			var building = GetValue(user.buildings);
			foreach (var target in targets)
			{
				target.happening.Support(building.def.activeSkill.descDef.staff);
			}
			building.SetActiveSkillCoolTimeStart(time);
			user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(building, targets));
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class RescueHappeningActionExtensions
	{
		public static RescueHappeningAction Rescue(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new RescueHappeningAction(building));
		}
	}
}
