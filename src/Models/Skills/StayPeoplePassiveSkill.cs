/*
 * Passive skill of type STAY_PEOPLE that defines no behaviour of its own and only exposes its
 * serialized base skill parameter through the skillParam override.
 */
using System;
using President.Models.Defs;

namespace President.Models.Skills
{
	[Serializable]
	[SubClass( PassiveSkillType.STAY_PEOPLE )]
	public class StayPeoplePassiveSkill : Defs.BuildingPassiveSkill
	{
		[SerializableField( "skillParam", "パッシブスキルパラメーター" )]
		protected Defs.BuildingPassiveSkill.SkillParam m_skillParam;

		public override Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}
	}
}
