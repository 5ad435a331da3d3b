namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// コインデポジットを減らすパッシブスキル
    /// </summary>
    [StaticSerializable]
    [SubClass(PassiveSkillType.COLLECT_COIN_CAPACITY_DOWN)]
    public class CollectCoinCapacityDownPassiveSkill : CollectCoinCapacityPassiveSkill
    {
    }
}
