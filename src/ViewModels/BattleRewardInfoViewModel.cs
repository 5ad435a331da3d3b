/*
 * Lists a tournament's rewards grouped by finishing rank, with a forward command to play that
 * tournament.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// トーナメントの順位ごとの報酬一覧 ViewModel
	/// </summary>
	public class BattleRewardInfoViewModel : BasicViewModel
	{
		readonly TournamentModel m_tournament;
		readonly UserModel m_user;

		/// <summary>
		/// この報酬のトーナメントで遊ぶ
		/// </summary>
		public Command OnFoward = () => { };

		public BattleRewardInfoViewModel(TournamentModel tournament, UserModel user)
		{
			m_tournament = tournament;
			m_user = user;
		}

		public string name { get { return m_tournament.name; } }

		/// <summary>
		/// Rewards of ranks 1 to 4, one list per rank.
		/// </summary>
		public List<List<BattleRewardViewModel>> rewardsByRank
		{
			get
			{
				// Always four lists, index 0 for rank 1 through index 3 for rank 4, each sorted by
				// order. A rank with no rewards gives an empty list, and rewards for ranks above 4
				// are left out. Rebuilt on every read.
				return Enumerable.Range(1, 4)
					.Select(rank => m_tournament.rewards.Where(r => r.rank == rank).OrderBy(r => r.order)
						.Select(r => new BattleRewardViewModel(r.reward, m_user)).ToList())
					.ToList();
			}
		}
	}
}
