/*
 * Reduces the electric value by a fixed amount, independent of basePower.
 */
namespace President.Models.Skills
{

	using UnityEngine;
	
	[StaticSerializable]
	[SubClass(PassiveSkillType.ENERGY_ELECTRIC_COUNT_DOWN)]
	public class EnergyElectricCountDownPassiveSkill : EnergyElectricPassiveSkill
	{
		public override int GetEffectElectricValue(int basePower)
		{
			// Value 2.6 rounds to 3, returning -3.
			return -Mathf.RoundToInt(skillParam.value);
		}
	}
}
