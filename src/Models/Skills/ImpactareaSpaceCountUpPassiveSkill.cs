namespace President.Models.Skills
{

    /// <summary>
    /// 居住効率引上
    /// </summary>
    [StaticSerializable()]
    [SubClass(PassiveSkillType.IMPACTAREA_SPACE_COUNT_UP)]
    public class ImpactareaSpaceCountUpPassiveSkill : ImpactareaSpacePassiveSkill
    {
    }
}
