/*
 * Passive skill whose parameter adds a serialized list of happening types to the base skill
 * parameter.
 */
namespace President.Models.Skills.Passive
{
	using System.Collections.Generic;

	using President.Models.Defs;

	
	/// <summary>
	///   禁忌予防能力機能
	/// </summary>
	[StaticSerializable()]
	[SubClass(PassiveSkillType.HAPPENING_PREVENTION)]
	public class HappeningPreventionPassiveSkill : BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected HappeningSkillParam m_skillParam;
		
		/// <summary>
		/// The property's type is the base class, so reading happeningTypes requires a cast to
		/// HappeningSkillParam.
		/// </summary>
		public override BuildingPassiveSkill.SkillParam skillParam { get{ return m_skillParam;} }
		
		public class HappeningSkillParam : BuildingPassiveSkill.SkillParam
		{
			[SerializableField("happeningTypes")]
			protected List<HappeningType> m_happeningTypes;

			/// <summary>
			/// Returns the stored list itself, not a copy.
			/// </summary>
			public List<HappeningType> happeningTypes { get{ return m_happeningTypes;} }
		}
	}
}
