namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;
    using President.MonoBehaviours;
    using President.Utils;

    /// <summary>
    /// コインデポジットを減らすパッシブスキル
    /// </summary>
    [StaticSerializable]
    [SubClass(PassiveSkillType.COLLECT_COIN_CAPACITY_DOWN)]
    public class CollectCoinCapacityDownPassiveSkill : CollectCoinCapacityPassiveSkill
    {
    }
}
