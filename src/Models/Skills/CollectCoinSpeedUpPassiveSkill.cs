namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// コインの獲得効率を上昇させる
    /// </summary>
    [StaticSerializable]
    [SubClass(PassiveSkillType.COLLECT_COIN_SPEED_UP)]
    public class CollectCoinSpeedUpPassiveSkill : CollectCoinSpeedPassiveSkill
    {
    }
}
