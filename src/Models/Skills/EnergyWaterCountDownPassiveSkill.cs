/*
 * Reduces the water value by a fixed amount; baseWater is ignored.
 */
namespace President.Models.Skills
{

	using UnityEngine;
	
	[StaticSerializable()]
	[SubClass(PassiveSkillType.ENERGY_WATER_COUNT_DOWN)]
	public class EnergyWaterCountDownPassiveSkill : EnergyWaterPassiveSkill
	{
		public override int GetEffectWaterValue(int baseWater)
		{
			// Value 4.4 returns -4.
			return -Mathf.RoundToInt(skillParam.value);
		}
	}
}
