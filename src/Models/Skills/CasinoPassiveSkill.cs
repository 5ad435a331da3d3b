using System;

namespace President.Models.Skills
{
	/// <summary>
	/// Base of the casino skills of a building (chip exchange, PvP bets, slot); the player opens
	/// the casino from the building's menu.
	/// </summary>
	[Serializable]
	public abstract class CasinoPassiveSkill : Defs.BuildingPassiveSkill
	{
		[SerializableField( "skillParam", "パッシブスキルパラメーター" )]
		[Optional]
		protected Defs.BuildingPassiveSkill.SkillParam m_skillParam;

		public override Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}

		/// <summary>
		/// Opens this casino at the building.
		/// </summary>
		public abstract void Invoke( BuildingModel building );

		/// <summary>
		/// Text telling the player how to take part.
		/// </summary>
		public abstract string GetParticipateText();
	}
}
