namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// コインの獲得効率を減らす
    /// </summary>
    [SubClass(PassiveSkillType.COLLECT_COIN_SPEED_DOWN)]
    [StaticSerializable]
    public class CollectCoinSpeedDownPassiveSkill : CollectCoinSpeedPassiveSkill
    {
    }
}
