using System;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// Unlocks the building's active skill (its specialist) from the skill's level on.
	/// </summary>
	[Serializable]
	[StaticSerializable]
	[SubClass( PassiveSkillType.RELEASE_ACTIVE_SKILL )]
	public class ReleaseActiveSkillPassiveSkill : Defs.BuildingPassiveSkill
	{
		[SerializableField( "skillParam", "パッシブスキルパラメーター" ), Optional]
		protected Defs.BuildingPassiveSkill.SkillParam m_skillParam;

		public override Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}
	}
}
