namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// アイテムの取得回数を増やす
    /// </summary>
    [StaticSerializable]
    [SubClass(PassiveSkillType.COLLECT_ITEM_COUNT_UP)]
    public class CollectItemCountUpPassiveSkill : CollectItemPassiveSkill
    {
    }
}
