namespace President.Models.Skills
{

	/// <summary>
	/// 居住効率引下
	/// </summary>
	[StaticSerializable()]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_COUNT_DOWN)]
	public class ImpactareaSpaceCountDownPassiveSkill : ImpactareaSpacePassiveSkill
	{
	}
}
