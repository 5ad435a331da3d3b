/*
 * Flat power-consumption change: the configured value is returned as a whole number whatever the
 * base power is.
 */
namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;
    using UnityEngine;

    /// <summary>
    /// 消費電力を増やす/カウント
    /// </summary>
    [SubClass(PassiveSkillType.ENERGY_ELECTRIC_COUNT_UP)]
    [StaticSerializable]
    public class EnergyElectricCountUpPassiveSkill : EnergyElectricPassiveSkill
    {
        /// <summary>
        /// 効果を反映させた電力を返す
        /// </summary>
        /// <param name="basePower">基礎とする電力</param>
        /// <returns>加算されるエネルギー量</returns>
        public override int GetEffectElectricValue(int basePower)
        {
            // basePower is ignored; Mathf.RoundToInt turns the float parameter into an int, so a
            // value of 3.6 adds 4 and 3.2 adds 3.
            return Mathf.RoundToInt(this.skillParam.value);
        }
    }
}
