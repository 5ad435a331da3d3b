/*
 * Reduces water by a percentage of baseWater, given by skillParam.value.
 */
namespace President.Models.Skills
{

	using UnityEngine;
	
	[StaticSerializable()]
	[SubClass(PassiveSkillType.ENERGY_WATER_PERSENT_DOWN)]
	public class EnergyWaterPersentDownPassiveSkill : EnergyWaterPassiveSkill
	{
		public override int GetEffectWaterValue(int baseWater)
		{
			// baseWater 250, value 10: 2500 / 100 = 25, returns -25.
			return -Mathf.RoundToInt(((baseWater * skillParam.value) / 100));
		}
	}
}
