namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// アイテムの取得回数を減らす
    /// </summary>
    [SubClass(PassiveSkillType.COLLECT_ITEM_COUNT_DOWN)]
    [StaticSerializable]
    public class CollectItemCountDownPassiveSkill : CollectItemPassiveSkill
    {
    }
}
