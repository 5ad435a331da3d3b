namespace President.Models.Skills
{

	/// <summary>
	/// 居住数引上
	/// </summary>
	[StaticSerializable()]
	[SubClass(PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_UP)]
	public class ImpactareaPeopleCountUpPassiveSkill : ImpactareaPeoplePassiveSkill
	{
	}
}
