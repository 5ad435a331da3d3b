/*
 * Turns a RankingReward response into display rows for individual and team rankings. Each row list
 * starts with a title row whose isTitle override makes every data member return empty, false, zero
 * or null without reading its null model. Individual rows each wrap one RankingRewardModel. Team
 * rows pair a win reward with the lose reward that has the same minimum rank. OnChangeTarget
 * switches between the two lists and calls SetDirty so the view redraws.
 */
namespace President.ViewModels
{
    using Models;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using RankingRewardModel = President.Models.Apis.RankingReward.RankingRewardModel;
	public class PlayerRankingRewardViewModel : ViewModel
	{
		/// <summary>
		/// Public backing field for showTeamResult, flipped by OnChangeTarget.
		/// </summary>
		public bool m_showTeamResult;
		public bool showTeamResult { get { return m_showTeamResult; } }

		public class RewardDataViewModel : ViewModel
		{
			private readonly RankingRewardModel m_model;

			/// <summary>
			/// TitleViewModel overrides this. Every member below checks it before reading m_model,
			/// which is null for title rows.
			/// </summary>
			public virtual bool isTitle { get { return false; } }

			/// <summary>
			/// Placement flags test only maxRank, so a row with minRank 1 and maxRank 3 sets is3rd,
			/// not is1st.
			/// </summary>
			public bool is1st { get { return !isTitle && m_model.maxRank.value == 1; } }
			public bool is2nd { get { return !isTitle && m_model.maxRank.value == 2; } }
			public bool is3rd { get { return !isTitle && m_model.maxRank.value == 3; } }

			public bool hasCoin { get { return !isTitle && m_model.rewards.Any(r => r is CoinReward); } }
			public int coin { get { return !isTitle ? m_model.rewards.FirstOrDefault(r => r is CoinReward).GetAmount(Session.current.user) : 0; } }
			public bool hasGold { get { return !isTitle && m_model.rewards.Any(r => r is GoldReward); } }
			public int gold { get { return !isTitle ? m_model.rewards.FirstOrDefault(r => r is GoldReward).GetAmount(Session.current.user) : 0; } }

			public string rankText
			{
				get
				{
					if (isTitle) return string.Empty;
					// A single rank gives that rank plus its suffix. A range such as 4 to 10 gives
					// the suffixed minimum, a hyphen, then the suffixed maximum.
					return m_model.minRank.value == m_model.maxRank.value
						? m_model.minRank + LanguageHelper.GetNumberSuffix(m_model.minRank)
						: m_model.minRank + LanguageHelper.GetNumberSuffix(m_model.minRank) + "-" + m_model.maxRank + LanguageHelper.GetNumberSuffix(m_model.maxRank);
				}
			}

			public RewardDataViewModel(RankingRewardModel model)
			{
				m_model = model;
			}

			public IEnumerable<RewardItemViewModel> rewardItems
			{
				get
				{
					if (isTitle) return null;
					// Coin and gold are left out here because the coin and gold properties show
					// them on their own.
					return m_model.rewards.Where(r => !(r is CoinReward || r is GoldReward)).Select(x => new RewardItemViewModel(x));
				}
			}

			public bool hasItem { get { return !isTitle && rewardItems.Any(); } }

		}

		public class TitleViewModel : RewardDataViewModel
		{
			public override bool isTitle { get { return true; } }

			public TitleViewModel() : base(null) { }
		}

		public class TeamRewardDataViewModel : ViewModel
		{
			private readonly RankingRewardModel m_winReward;
			private readonly RankingRewardModel m_loseReward;

			public virtual bool isTitle { get { return false; } }

			/// <summary>
			/// As with individual rows, only the win reward's maxRank decides the placement flags.
			/// </summary>
			public bool is1st { get { return !isTitle && m_winReward.maxRank.value == 1; } }
			public bool is2nd { get { return !isTitle && m_winReward.maxRank.value == 2; } }
			public bool is3rd { get { return !isTitle && m_winReward.maxRank.value == 3; } }

			public int winCoin { get { return !isTitle ? m_winReward.rewards.FirstOrDefault(r => r is CoinReward).GetAmount(Session.current.user) : 0; } }
			/// <summary>
			/// Gives 0 without a matching lose reward; GroupJoin can supply null when no lose entry shares
			/// the win entry's minimum rank.
			/// </summary>
			public int loseCoin { get { return !isTitle && m_loseReward != null ? m_loseReward.rewards.FirstOrDefault(r => r is CoinReward).GetAmount(Session.current.user) : 0; } }
			public bool hasWinCoin { get { return !isTitle && m_winReward.rewards.Any(r => r is CoinReward); } }
			public bool hasLoseCoin { get { return !isTitle && m_loseReward != null && m_loseReward.rewards.Any(r => r is CoinReward); } }

			public string rankText
			{
				get
				{
					if (isTitle) return string.Empty;
					return m_winReward.minRank.value == m_winReward.maxRank.value
						? m_winReward.minRank + LanguageHelper.GetNumberSuffix(m_winReward.minRank)
						: m_winReward.minRank + LanguageHelper.GetNumberSuffix(m_winReward.minRank) + "-" + m_winReward.maxRank + LanguageHelper.GetNumberSuffix(m_winReward.maxRank);
				}
			}

			public TeamRewardDataViewModel(RankingRewardModel winReward, RankingRewardModel loseReward)
			{
				m_winReward = winReward;
				m_loseReward = loseReward;
			}

			public IEnumerable<RewardItemViewModel> winRewardItems
			{
				get
				{
					if (isTitle) return null;
					return m_winReward.rewards.Where(r => !(r is CoinReward || r is GoldReward)).Select(x => new RewardItemViewModel(x));
				}
			}

			public bool hasWinItem { get { return !isTitle && winRewardItems.Any(); } }

			public IEnumerable<RewardItemViewModel> loseRewardItems
			{
				get
				{
					// A win row with no matching lose reward returns null here, as a title row
					// does.
					if (isTitle || m_loseReward == null) return null;
					return m_loseReward.rewards.Where(r => !(r is CoinReward || r is GoldReward)).Select(x => new RewardItemViewModel(x));
				}
			}

			public bool hasLoseItem { get { return !isTitle && m_loseReward != null && loseRewardItems.Any(); } }
			
		}

		public class TeamTitleViewModel : TeamRewardDataViewModel
		{
			public override bool isTitle { get { return true; } }

			public TeamTitleViewModel() : base(null, null) { }
		}

		public IEnumerable<RewardDataViewModel> rewards
		{
			get
			{
				// The array is cast to the base sequence type so Concat can join the title row and
				// the data rows into one IEnumerable<RewardDataViewModel>.
				return ((IEnumerable<RewardDataViewModel>)new TitleViewModel[] { new TitleViewModel() })
					.Concat(m_model.indivisualRewards.Select(x => new RewardDataViewModel(x)));
			}
		}
		
		public IEnumerable<TeamRewardDataViewModel> teamRewards
		{
			get
			{
				// GroupJoin keeps every win reward even when no lose reward shares its minRank,
				// and FirstOrDefault then passes null. When several lose rewards match, only the
				// first is used. For win ranks 1, 2, 3 and lose ranks 1, 3, the row for rank 2
				// gets no lose reward.
				return ((IEnumerable<TeamRewardDataViewModel>)new TeamTitleViewModel[] { new TeamTitleViewModel() })
					.Concat(m_model.winTeamRewards.GroupJoin(m_model.loseTeamRewards,
						x => x.minRank.value, y => y.minRank.value, (x, y) => new TeamRewardDataViewModel(x, y.FirstOrDefault())));
			}
		}

		private readonly Models.Apis.RankingReward.Response m_model;

		public PlayerRankingRewardViewModel(Models.Apis.RankingReward.Response model)
		{
			m_model = model;
		}

		public void OnChangeTarget()
		{
			m_showTeamResult = !m_showTeamResult;
			SetDirty();
		}

		/// <summary>
		/// Built by rewardItems, winRewardItems and loseRewardItems for rewards other than coin and
		/// gold. The amount is worked out for the current session user on each read.
		/// </summary>
		public class RewardItemViewModel : ViewModel
		{
			private readonly Reward m_model;
			public SpriteRepresentation icon { get { return m_model.GetIcon(); } }
			public int amount { get { return m_model.GetAmount(Session.current.user); } }

			public RewardItemViewModel(Reward reward)
			{
				m_model = reward;
			}
		}
	}
}
