/*
 * Shows the final ranking of a match, one RankingEntryViewModel per ranked user, with the player's
 * own rank and rewards; it owns the row view models and disposes them.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Apis.MultiPlay;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦結果の順位表 ViewModel
	/// </summary>
	public class ResultViewModel : BasicViewModel
	{
		protected readonly FinishModel m_finish;

		public event Command OnOk = () => { };

		/// <summary>
		/// 報酬・称号の説明
		/// </summary>
		public event Command OnInfo = () => { };

		public ResultViewModel(FinishModel finish)
		{
			m_finish = finish;
			ranks = finish.ranks
				.Select((r, i) => new RankingEntryViewModel(r, i == (int)finish.rank - 1))
				.ToList();
		}

		public List<RankingEntryViewModel> ranks { get; private set; }

		/// <summary>
		/// 自分の順位
		/// </summary>
		public int rank { get { return m_finish.rank; } }

		public IEnumerable<MissionRewardViewModel> rewards
		{
			get { return m_finish.rewards.Select(r => new MissionRewardViewModel(r)); }
		}

		public override void Dispose()
		{
			foreach (var r in ranks) r.Dispose();
			base.Dispose();
		}
	}
}
