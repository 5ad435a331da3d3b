/*
 * Raises the water value by a fixed amount; baseWater is ignored.
 */
namespace President.Models.Skills
{

	using UnityEngine;
	
	[StaticSerializable()]
	[SubClass(PassiveSkillType.ENERGY_WATER_COUNT_UP)]
	public class EnergyWaterCountUpPassiveSkill : EnergyWaterPassiveSkill
	{
		public override int GetEffectWaterValue(int baseWater)
		{
			// Value 4.6 returns 5.
			return Mathf.RoundToInt(skillParam.value);
		}
	}
}
