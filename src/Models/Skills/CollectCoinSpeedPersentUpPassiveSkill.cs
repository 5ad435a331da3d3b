namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// コインの獲得効率 を上昇させる/パーセント
    /// </summary>
    [SubClass(PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_UP)]
    [StaticSerializable]
    public class CollectCoinSpeedPersentUpPassiveSkill : CollectCoinSpeedPassiveSkill
    {
    }
}
