namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;
    using President.MonoBehaviours;
    using President.Utils;

    /// <summary>
    /// コインの獲得効率を減らす
    /// </summary>
    [SubClass(PassiveSkillType.COLLECT_COIN_SPEED_DOWN)]
    [StaticSerializable]
    public class CollectCoinSpeedDownPassiveSkill : CollectCoinSpeedPassiveSkill
    {
    }
}
