using System;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// Base of the skills that change how many people a building sends; the subclasses apply the
	/// value in ManipulatePeopleSupply.
	/// </summary>
	[Serializable]
	public abstract class SendPeoplePassiveSkill : Defs.BuildingPassiveSkill
	{
		[SerializableField( "skillParam", "パッシブスキルパラメーター" )]
		protected Defs.BuildingPassiveSkill.SkillParam m_skillParam;

		public override Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}
	}
}
