using System.Linq;
using President.Models.Defs;
using President.Models;

namespace President.Models.Skills
{
	/// <summary>
	/// 周りの人災の医療技術スキル
	/// </summary>
	[SubClass(SkillType.REDUCE_HAPPENING_HP)]
	[StaticSerializable]
	public class ReduceHappeningHpSkill : HappeningBuildingActiveSkill
	{		
		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.ReduceHappeningHPSkill(building);
		}
		
		/// <summary>
		/// スキルの発動が可能か
		/// </summary>
		/// <returns><c>true</c> if this instance is invocable the specified user building; otherwise, <c>false</c>.</returns>
		/// <param name="invoker">Invoker.</param>
		/// <param name="building">Building.</param>
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			// Invocable only when at least one building returned by GetRescueBuildings currently
			// has a happening.
			return building.GetRescueBuildings().Where(x => x.hasHappening).Any();
		}

	}
}
