namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// コインの獲得効率を減らす / パーセント
    /// </summary>
    [StaticSerializable]
    [SubClass(PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_DOWN)]
    public class CollectCoinSpeedPersentDownPassiveSkill : CollectCoinSpeedPassiveSkill
    {
    }
}
