namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// アイテムの取得確率を減らす / パーセント
    /// </summary>
    [StaticSerializable]
    [SubClass(PassiveSkillType.COLLECT_ITEM_PERSENT_DOWN)]
    public class CollectItemPersentDownPassiveSkill : CollectItemPassiveSkill
    {
    }
}
