namespace President.Models.Skills
{
	
	/// <summary>
	/// 居住効率パーセンテージ
	/// </summary>
	[StaticSerializable()]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_PERSENT_DOWN)]
	public class ImpactareaSpacePersentDownPassiveSkill : ImpactareaSpacePassiveSkill
	{
	}
}
