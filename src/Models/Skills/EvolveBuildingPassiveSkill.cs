/*
 * Evolve-building passive skill that declares just a serialized parameter, exposed read-only
 * through the skillParam override, and no effect calculation.
 */
namespace President.Models.Skills
{
	using Defs;
	using UnityEngine;
	
	
	[StaticSerializable()]
	[SubClass(PassiveSkillType.EVOLVE_BUILDING)]
	public class EvolveBuildingPassiveSkill : BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected BuildingPassiveSkill.SkillParam m_skillParam;
		
		public override BuildingPassiveSkill.SkillParam skillParam { get{ return m_skillParam;} }
	}
}
