/*
 * Exposes the players, player limit and room number of a matchmaking session for the waiting room;
 * every getter reads whatever matchMaking currently holds.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦の待合室 ViewModel。集まったプレイヤーと部屋番号を表示する
	/// </summary>
	public class BattleRoomViewModel : BasicViewModel
	{
		public BattleRoomViewModel(MatchMakingModel match)
		{
			matchMaking = match;
		}

		/// <summary>
		/// Replaced on every refresh of the room.
		/// </summary>
		public MatchMakingModel matchMaking { get; set; }

		public List<MatchingUserModel> users
		{
			// A null user list yields an empty list; otherwise a copy, so changing it leaves the
			// model untouched.
			get { return matchMaking.users != null ? matchMaking.users.ToList() : new List<MatchingUserModel>(); }
		}

		public int maxPlayers { get { return matchMaking.tournament.maxPlayers; } }

		public string partyNumber { get { return matchMaking.tournament.partyNumber; } }

		public bool hasPartyNumber { get { return !string.IsNullOrEmpty(partyNumber); } }
	}
}
