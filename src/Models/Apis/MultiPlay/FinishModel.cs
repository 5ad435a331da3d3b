/*
 * Holds a multiplay result: ranked users, the user's own rank, rewards, and ratings before and
 * after the match. The dummy constructor fills it locally from a user list, with no rewards and
 * ratings set through SetDummy(1).
 */
using System.Linq;
using System.Collections.Generic;

namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// マルチプレイの結果情報
	/// </summary>
	public class FinishModel
	{
		public FinishModel() { }

		/// <summary>
		/// ダミー用
		/// </summary>
		public FinishModel(IEnumerable<UserModel> users, int rank)
		{
			// Wraps each user in a RankedUserModel in input order; users must not be null.
			ranks = users.Select(x => { return new RankedUserModel(x); }).ToList();
			this.rank = rank;
			// An empty list rather than null, so the rewards property works on a dummy.
			_rewards = new List<BattleRewardModel>();
			m_beforeRate = new RatingModel();
			m_beforeRate.SetDummy(1);
			m_afterRate = new RatingModel();
			m_afterRate.SetDummy(1);
		}

		/// <summary>
		/// ユーザの結果一覧
		/// </summary>
		[SerializableField("ranks")]
		public List<RankedUserModel> ranks;

		/// <summary>
		/// 自分の順位
		/// </summary>
		[SerializableField("rank", "自分の順位")]
		public XorInt rank;

		/// <summary>
		/// 報酬
		/// </summary>
		[SerializableField("rewards", "報酬")]
		protected List<BattleRewardModel> _rewards;

		public List<Reward> rewards {
			get {
				// Projects each BattleRewardModel to its reward, building a new list on every
				// read; Select throws if _rewards is null.
				return _rewards.Select(x => { return x.reward; }).ToList();
			}
		}

		/// <summary>
		/// 対戦前PvPレート
		/// </summary>
		[SerializableField("beforeRate", "PvP前の称号情報")]
		[Optional]
		private RatingModel m_beforeRate;
		public RatingModel beforeRate { get { return m_beforeRate; } set { m_beforeRate = value; } }

		/// <summary>
		/// 対戦後PvPレート
		/// </summary>
		[SerializableField("afterRate", "PvP前の称号情報")]
		[Optional]
		private RatingModel m_afterRate;
		public RatingModel afterRate { get { return m_afterRate; } set { m_afterRate = value; } }

		/// <summary>
		/// Has no SerializableField tag, so callers have to set it.
		/// </summary>
		public bool isTutorial { get; set; }
	}
}
