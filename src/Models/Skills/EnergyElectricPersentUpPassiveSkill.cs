/*
 * Percentage power increase: returns value percent of the base power as a positive amount, the
 * same formula as the percent-down skill without negation.
 */
namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;
    using UnityEngine;

    /// <summary>
    /// 消費電力を上昇させる/パーセント
    /// </summary>
    [SubClass(PassiveSkillType.ENERGY_ELECTRIC_PERSENT_UP)]
    [StaticSerializable]
    public class EnergyElectricPersentUpPassiveSkill : EnergyElectricPassiveSkill
    {
        #region Function
        /// <summary>
        /// 効果を反映させた電力を返す
        /// </summary>
        /// <param name="basePower">基礎とする電力</param>
        /// <returns>加算される電力量</returns>
        public override int GetEffectElectricValue(int basePower)
        {
            // E.g. basePower 80 and value 15 give 80 * 15 / 100 = 12; the product runs in float,
            // so fractional results are rounded to the nearest int.
            return Mathf.RoundToInt(basePower * this.skillParam.value / 100.0f);
        }
        #endregion
    }
}
