/*
 * Reports which kind of target a building's active skill uses, and returns SkillTargetType.NONE
 * when the building definition has no active skill.
 */
namespace President.Models
{
	using President.Models.Defs;
	using President.Models.Skills;

	public static class BuildingModelExtentions
	{
		public static SkillTargetType GetSkillTargetType( this BuildingModel building )
		{
			var activeSkill = building.def.activeSkill;

			if( activeSkill == null )
			{
				return SkillTargetType.NONE;
			}
			return activeSkill.skillTargetType;
		}
	}
}
