/*
 * Base for the electricity passive skills: it holds the serialized parameter and defines
 * GetEffectElectricValue, which subclasses override to return an amount added to a base power
 * value.
 */
namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;
    using UnityEngine;

    /// <summary>
    /// 電力系のスキル共通抽象クラス
    /// </summary>
    public abstract class EnergyElectricPassiveSkill : BuildingPassiveSkill
    {
        // パッシブスキルパラメーター
        [SerializableField("skillParam", "パッシブスキルパラメーター")]
        protected BuildingPassiveSkill.SkillParam m_skillParam;

        /// <summary>
        /// スキルパラメータ
        /// </summary>
        public override BuildingPassiveSkill.SkillParam skillParam
        {
            get
            {
                // Returns the serialized field as is, with no copy or default.
                return this.m_skillParam;
            }
        }

        /// <summary>
        /// 効果を反映させた消費電力を返す
        /// </summary>
        /// <param name="basePower">基礎とする電力</param>
        /// <returns>加算されるエネルギー量</returns>
        public virtual int GetEffectElectricValue(int basePower)
        {
            // Default contributes nothing, so a subclass that does not override leaves the power
            // unchanged.
            return 0;
        }
    }
}
