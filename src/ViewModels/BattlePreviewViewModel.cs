/*
 * Shows a tournament before it is entered: name, description, coin, player limit, play time and
 * first-place rewards, each read live from the TournamentModel.
 */
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// トーナメントの内容と報酬の確認 ViewModel
	/// </summary>
	public class BattlePreviewViewModel : BasicViewModel
	{
		readonly TournamentModel m_tournament;
		readonly UserModel m_user;

		public Command OnForward = () => { };

		public BattlePreviewViewModel(TournamentModel tournament, UserModel user)
		{
			m_tournament = tournament;
			m_user = user;
		}

		public TournamentModel tournament { get { return m_tournament; } }
		public string name { get { return m_tournament.name; } }
		public string description { get { return m_tournament.description; } }
		public int coin { get { return m_tournament.coin; } }
		public int maxPlayers { get { return m_tournament.maxPlayers; } }
		public string playDuration { get { return LanguageHelper.FormatTimeSpan(m_tournament.time, 3); } }

		/// <summary>
		/// 1位の報酬
		/// </summary>
		public System.Collections.Generic.IEnumerable<BattleRewardViewModel> topRewards
		{
			get
			{
				// Keeps only rank-1 rows, sorted by their order field, and passes the user through
				// to each reward view model; the result is empty when the tournament lists no
				// rank-1 reward.
				return m_tournament.rewards.Where(r => r.rank == 1).OrderBy(r => r.order)
					.Select(r => new BattleRewardViewModel(r.reward, m_user));
			}
		}
	}
}
