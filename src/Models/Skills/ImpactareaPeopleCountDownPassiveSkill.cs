namespace President.Models.Skills
{

	/// <summary>
	/// 居住数引下
	/// </summary>
	[StaticSerializable()]
	[SubClass(PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_DOWN)]
	public class ImpactareaPeopleCountDownPassiveSkill : ImpactareaPeoplePassiveSkill
	{
	}
}
