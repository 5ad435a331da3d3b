/*
 * Passive skill that only carries a base skill parameter; GetSupportHappeningMaxValue reads that
 * parameter's value as an integer.
 */
using System;

namespace President.Models.Skills
{
	[Serializable]
	[SubClass( PassiveSkillType.SUPPORT_HAPPENING_PARAM )]
	public class SupportHappeningParamPassiveSkill : Defs.BuildingPassiveSkill
	{
		[SerializableField( "skillParam", "パッシブスキルパラメーター" )]
		protected Defs.BuildingPassiveSkill.SkillParam m_skillParam;

		public override Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}
	}
}
