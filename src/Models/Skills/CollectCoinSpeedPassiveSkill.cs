/*
 * Shared base for the coin-speed passive skills: it holds the serialized skill parameter and
 * returns it from skillParam, so subclasses such as CollectCoinSpeedUpPassiveSkill add only their
 * type attributes.
 */
namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// コインの獲得効率 を上昇させる/減らす/パーセント 系のスキルの共通抽象クラス
    /// </summary>
    public abstract class CollectCoinSpeedPassiveSkill : BuildingPassiveSkill
    {
        // パッシブスキルパラメーター
        [SerializableField("skillParam", "パッシブスキルパラメーター")]
        protected BuildingPassiveSkill.SkillParam m_skillParam;

        public override BuildingPassiveSkill.SkillParam skillParam
        {
            get
            {
                return this.m_skillParam;
            }
        }
    }
}
