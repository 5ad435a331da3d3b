/*
 * Presents a team match's outcome from a FinishTeamMultiModel: win or draw as the model decides,
 * the ranks for population, coin, area, flags, contribution and overall, and the rewards.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Apis.MultiPlay;

namespace President.ViewModels
{
	/// <summary>
	/// チーム対戦の結果 ViewModel
	/// </summary>
	public class ResultTeamMultiViewModel : BasicViewModel
	{
		readonly FinishTeamMultiModel m_finish;

		/// <summary>
		/// Both commands start as no-ops, so running one before a handler is set does nothing.
		/// </summary>
		public Command OnOk = () => { };

		/// <summary>
		/// 報酬・称号の説明
		/// </summary>
		public Command OnInfo = () => { };

		public ResultTeamMultiViewModel(FinishTeamMultiModel finish)
		{
			m_finish = finish;
		}

		public bool isWin { get { return m_finish.IsOwnTeamWin(); } }
		public bool isDraw { get { return m_finish.IsDraw(); } }

		public int populationRank { get { return m_finish.populationRank; } }
		public int coinRank { get { return m_finish.coinRank; } }
		public int areaRank { get { return m_finish.areaRank; } }
		public int flagRank { get { return m_finish.flagRank; } }
		public int contributionRank { get { return m_finish.contributionRankRank; } }
		public int overallRank { get { return m_finish.overallRank; } }

		public IEnumerable<MissionRewardViewModel> rewards
		{
			// Wraps the rewards anew on each enumeration.
			get { return m_finish.rewards.Select(r => new MissionRewardViewModel(r)); }
		}
	}
}
