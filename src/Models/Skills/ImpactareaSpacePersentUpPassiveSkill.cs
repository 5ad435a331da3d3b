namespace President.Models.Skills
{
	
	/// <summary>
	/// 居住効率パーセンテージ引上
	/// </summary>
	[StaticSerializable()]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_PERSENT_UP)]
	public class ImpactareaSpacePersentUpPassiveSkill : ImpactareaSpacePassiveSkill
	{
	}
}
