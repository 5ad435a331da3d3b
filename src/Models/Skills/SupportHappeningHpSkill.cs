using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// ログの医療技術スキル
	/// </summary>
	[SubClass(SkillType.SUPPORT_HAPPENING)]
	[StaticSerializable]
	public class SupportHappeningHpSkill : HappeningBuildingActiveSkill
	{		
		public override bool HasEffect(UserModel user, BuildingModel building)
		{
			// Shares the check with IsInvocable, so Invoke falls back to the alert whenever no
			// nearby building has a happening.
			return IsInvocable(user, building);
		}
		public override void Invoke(UserModel user, BuildingModel building)
		{
			if(HasEffect(user, building))
			{
				user.Rescue(building);
			}
			else
			{	
				// The first not-invokable message is shown, and the skill is prepared again
				// instead of being consumed.
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => {});
				building.PrepareActiveSkill();
			}
		}
		
		/// <summary>
		/// スキルの発動が可能か
		/// </summary>
		/// <returns><c>true</c> if this instance is invocable the specified user building; otherwise, <c>false</c>.</returns>
		/// <param name="invoker">Invoker.</param>
		/// <param name="building">Building.</param>
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			return building.GetRescueBuildings().Where(x => x.hasHappening).Any();
		}
		
	}
}
