/*
 * Percentage power reduction: returns the negative of value percent of the base power, meant to be
 * added to it.
 */
namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;
    using UnityEngine;

    /// <summary>
    /// 消費電力を減らす/ パーセント
    /// </summary>
    [StaticSerializable]
    [SubClass(PassiveSkillType.ENERGY_ELECTRIC_PERSENT_DOWN)]
    public class EnergyElectricPersentDownPassiveSkill : EnergyElectricPassiveSkill
    {
        /// <summary>
        /// 効果を反映させた電力を返す
        /// </summary>
        /// <param name="basePower">基礎とする電力</param>
        /// <returns>加算される電力量</returns>
        public override int GetEffectElectricValue(int basePower)
        {
            // Division by 100.0f keeps the math in float; e.g. basePower 250 and value 10 give 25,
            // which is rounded, then negated to -25.
            return -Mathf.RoundToInt(basePower * this.skillParam.value / 100.0f);
        }
    }
}
