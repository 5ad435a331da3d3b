/*
 * Abstract base whose four space subclasses, count and percent, up and down, add no members; it
 * holds their serialized parameter.
 */
namespace President.Models.Skills
{
	using Defs;
	
	/// <summary>
	/// 居住効率上昇
	/// </summary>
	public abstract class ImpactareaSpacePassiveSkill : BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected BuildingPassiveSkill.SkillParam m_skillParam;
		
		public override BuildingPassiveSkill.SkillParam skillParam { get{ return m_skillParam;} }
	}
}
