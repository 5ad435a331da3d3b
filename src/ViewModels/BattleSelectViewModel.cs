/*
 * Offers the three ways into a tournament as events (random match, create a room, join a room) and
 * shows its name, description, player limit and whether it is a team match.
 */
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦の遊び方選択 ViewModel: ランダムで参加・部屋を作る・部屋に入る
	/// </summary>
	public class BattleSelectViewModel : BasicViewModel
	{
		readonly TournamentModel m_tournament;

		public event Command OnTournament = () => { };
		public event Command OnCreateRoom = () => { };
		public event Command OnJoinRoom = () => { };

		public BattleSelectViewModel(TournamentModel tournament)
		{
			m_tournament = tournament;
		}

		public TournamentModel tournament { get { return m_tournament; } }
		public string name { get { return m_tournament.name; } }
		public string description { get { return m_tournament.description; } }
		public int maxPlayers { get { return m_tournament.maxPlayers; } }
		public bool isTeam { get { return m_tournament.isTeam; } }
	}
}
