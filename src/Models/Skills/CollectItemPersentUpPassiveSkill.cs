namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// アイテムの取得確率 を上昇させる / パーセント
    /// </summary>
    [SubClass(PassiveSkillType.COLLECT_ITEM_PERSENT_UP)]
    [StaticSerializable]
    public class CollectItemPersentUpPassiveSkill : CollectItemPassiveSkill
    {
    }
}
