/*
 * Abstract base for water skills, storing the serialized parameter that subclasses turn into a
 * signed water adjustment.
 */
namespace President.Models.Skills
{
	using Defs;
	

	using UnityEngine;
	
	public abstract class EnergyWaterPassiveSkill : BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected BuildingPassiveSkill.SkillParam m_skillParam;
		
		public override BuildingPassiveSkill.SkillParam skillParam { get{ return m_skillParam;} }
		
		public virtual int GetEffectWaterValue(int baseWater)
		{
			// No adjustment by default.
			return 0;
		}
	}
}
