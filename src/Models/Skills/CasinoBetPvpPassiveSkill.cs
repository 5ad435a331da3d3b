using System;
using President.App;
using President.App.MainStates;

namespace President.Models.Skills
{
	/// <summary>
	/// The casino where the player bets on a PvP match: opened from the building's menu, it takes
	/// the player to a match of the building's choosing (BetMultiSelectState).
	/// </summary>
	[Serializable]
	[SubClass( PassiveSkillType.CASINO_BET_PVP )]
	public class CasinoBetPvpPassiveSkill : CasinoPassiveSkill
	{
		public override void Invoke( BuildingModel building )
		{
			SingletonBehaviour<Main>.Instance.State<Main>().Enter<BetMultiSelectState>( s => s.Setup( building ) );
		}

		public override string GetParticipateText()
		{
			return GetSkillDescription();
		}
	}
}
