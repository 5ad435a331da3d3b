/*
 * Abstract base shared by the count-up and count-down impact-area people skills, which add no
 * members; it holds their serialized parameter.
 */
namespace President.Models.Skills
{
	using Defs;
	
	/// <summary>
	/// 居住数引上
	/// </summary>
	public abstract class ImpactareaPeoplePassiveSkill : BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected BuildingPassiveSkill.SkillParam m_skillParam;
		
		public override BuildingPassiveSkill.SkillParam skillParam { get{ return m_skillParam;} }
	}
}
