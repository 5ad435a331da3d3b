/*
 * Raises water by a percentage of baseWater, given by skillParam.value.
 */
namespace President.Models.Skills
{

	using UnityEngine;
	
	[StaticSerializable]
	[SubClass(PassiveSkillType.ENERGY_WATER_PERSENT_UP)]
	public class EnergyWaterPersentUpPassiveSkill : EnergyWaterPassiveSkill
	{
		public override int GetEffectWaterValue(int baseWater)
		{
			// baseWater 250, value 12: 3000 / 100 = 30, returns 30.
			return Mathf.RoundToInt(((baseWater * skillParam.value) / 100));
		}
	}
}
