/*
 * Untargeted skill that passes the building to the user's DefenceMeteorite, and can be invoked
 * only while the session holds at least one MeteoriteAbilityModel ability.
 */
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 隕石防災スキル
	/// </summary>
	[SubClass(SkillType.PROTECT_METEORITE)]
	[StaticSerializable]
	public class DefenceMeteoriteSkill : DefalutBuildingActiveSkill
	{
		public override SkillTargetType skillTargetType
		{ 
			get { return SkillTargetType.NONE; } 
		}
		
		public override void Invoke (UserModel user, BuildingModel building)
		{
			user.DefenceMeteorite(building);
		}
		
		public override bool IsInvocable(UserModel user, BuildingModel building)
		{
			// OfType matches by runtime type, so subclasses of MeteoriteAbilityModel also count.
			return Session.current.abilities.OfType<MeteoriteAbilityModel>().Any();
		}
	}
}
