/*
 * Holds a team multiplay result: a list of teams, per-category team ranks, rewards, ratings before
 * and after, and the users who were offline. The extension methods pick teams by position, or by
 * whether a team contains the session user, and compare totalPoint to decide win and draw.
 * CreateDummy builds a local result from the given users and the current session's teams, and it
 * needs at least two session teams.
 */
using System.Linq;
using System.Collections.Generic;

namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// マルチプレイの結果情報
	/// </summary>
	public class FinishTeamMultiModel
	{
		public FinishTeamMultiModel() { }

		/// <summary>
		/// チーム達
		/// </summary>
		[SerializableField("teams", "チーム")]
		public List<FinishTeamModel> m_teams;

		/// <summary>
		/// チームの人口順位
		/// </summary>
		[SerializableField("populationRank", "人口ランク")]
		[Optional]
		private int m_populationRank;

		/// <summary>
		/// チームのコイン獲得順位
		/// </summary>
		[SerializableField("coinRank", "取得コインランク")]
		[Optional]
		private int m_coinRank;

		/// <summary>
		/// チームの占領面積順位
		/// </summary>
		[SerializableField("areaRank", "面積ランク")]
		[Optional]
		private int m_areaRank;

		/// <summary>
		/// チームのフラッグ順位
		/// </summary>
		[SerializableField("flagRank", "フラッグランク")]
		[Optional]
		private int m_flagRank;

		/// <summary>
		/// チームの個人貢献度順位
		/// </summary>
		[SerializableField("contributionRankRank", "チームワークランク")]
		[Optional]
		private int m_contributionRankRank;

		/// <summary>
		/// チームの総合順位
		/// </summary>
		[SerializableField("overallRank", "総合ランク")]
		[Optional]
		private int m_overallRank;

		/// <summary>
		/// 報酬
		/// </summary>
		[SerializableField("rewards", "報酬")]
		[Optional]
		protected List<BattleRewardModel> m_rewards;

		/// <summary>
		/// Each rank stays at 0 when the serializer leaves it unset.
		/// </summary>
		public int populationRank { get { return m_populationRank; } }
		public int coinRank { get { return m_coinRank; } }
		public int areaRank { get { return m_areaRank; } }
		public int flagRank { get { return m_flagRank; } }
		public int contributionRankRank { get { return m_contributionRankRank; } }
		public int overallRank { get { return m_overallRank; } }

		public List<BattleRewardModel> battleRewards
		{
			get
			{
				// Returns the list itself, not a copy, so any change to it changes this model.
				return m_rewards;
			}
		}

		public List<Reward> rewards
		{
			get
			{
				// Builds a new list on every read; Select throws if m_rewards is null.
				return m_rewards.Select(x => { return x.reward; }).ToList();
			}
		}

		/// <summary>
		/// 対戦前PvPレート
		/// </summary>
		[Optional]
		[SerializableField("beforeRate", "PvP前の称号情報")]
		private RatingModel m_beforeRate;
		public RatingModel beforeRate { get { return m_beforeRate; } set { m_beforeRate = value; } }

		/// <summary>
		/// 対戦後PvPレート
		/// </summary>
		[Optional]
		[SerializableField("afterRate", "PvP前の称号情報")]
		private RatingModel m_afterRate;
		public RatingModel afterRate { get { return m_afterRate; } set { m_afterRate = value; } }


		/// <summary>
		/// オフラインだったユーザのリスト ここに入ってたら切断勝利
		/// </summary>
		[SerializableField("offlineUserIds", "オフラインのユーザ一覧")]
		[Optional]
		private List<Users.Ref> m_offlineUsers = new List<Users.Ref>();
		/// <summary>
		/// Starts as an empty list rather than null.
		/// </summary>
		public List<Users.Ref> offlineUsers { get { return m_offlineUsers; } }

		/// <summary>
		/// ダミー用
		/// </summary>
		public static FinishTeamMultiModel CreateDummy(IEnumerable<UserModel> users, int rank)
		{
			var r = new FinishTeamMultiModel();

			// Teams 0 and 1 get the first and second user, or null when fewer users are given.
			r.m_teams = new List<FinishTeamModel>() {
				FinishTeamModel.CreateDummy(users.ElementAtOrDefault(0)),
				FinishTeamModel.CreateDummy(users.ElementAtOrDefault(1))
			};

			// Each team's values come from its first user, so every session team needs at least
			// one user; the arrays follow the order of Session.current.teams.
			var people = Session.current.teams.Select(t => TeamModel.GetCurrentPeople(t.users[0])).ToArray();
			var coin = Session.current.teams.Select(t => TeamModel.GetCurrentCoin(t.users[0])).ToArray();
			var area = Session.current.teams.Select(t => TeamModel.GetCurrentArea(t.users[0])).ToArray();

			// The chained assignment gives the shown value and its point the same number.
			// ElementAt throws if the session has fewer than two teams.
			r.m_teams[0].population = r.m_teams[0].populationPoint = people.ElementAt(0);
			r.m_teams[1].population = r.m_teams[1].populationPoint = people.ElementAt(1);
			r.m_teams[0].coin = r.m_teams[0].coinPoint = coin.ElementAt(0);
			r.m_teams[1].coin = r.m_teams[1].coinPoint = coin.ElementAt(1);
			r.m_teams[0].area = r.m_teams[0].areaPoint = area.ElementAt(0);
			r.m_teams[1].area = r.m_teams[1].areaPoint = area.ElementAt(1);

			// These are fixed ranks for the dummy and do not depend on the values computed above.
			r.m_populationRank = 5;
			r.m_coinRank = 0;
			r.m_areaRank = 4;
			r.m_flagRank = 0;
			r.m_contributionRankRank = 5;
			r.m_overallRank = 5;

			// Adds one dummy reward, so rewards returns a single entry.
			r.m_rewards = new List<BattleRewardModel>();
			r.m_rewards.Add(BattleRewardModel.CreateDummy());

			r.m_beforeRate = new RatingModel();
			r.m_beforeRate.SetDummy(1);
			// The dummy rating goes from 80 points before to 110 after, a gain of 30.
			r.m_beforeRate.point = 80;

			r.m_afterRate = new RatingModel();
			r.m_afterRate.SetDummy(1);
			r.m_afterRate.point = 110;

			return r;
		}
	}

	/// <summary>
	/// Index 0 of m_teams is treated as the left team and index 1 as the right; either lookup
	/// returns null when the list is shorter.
	/// </summary>
	internal static class FinishTeamBattleModelExtensions
	{
		public static FinishTeamModel GetLeftTeam(this FinishTeamMultiModel finish)
		{
			return finish.m_teams.ElementAtOrDefault(0);
		}
		public static FinishTeamModel GetRightTeam(this FinishTeamMultiModel finish)
		{
			return finish.m_teams.ElementAtOrDefault(1);
		}
		/// <summary>
		/// The own team is the first whose players include the session user's id. The enemy team is
		/// the first that does not, so with more than two teams only the first such team is chosen.
		/// </summary>
		public static FinishTeamModel GetOwnTeam(this FinishTeamMultiModel finish)
		{
			int userId = Session.current.user.id;
			return finish.m_teams.FirstOrDefault(x => x.players.Any(p => p.IsSameUser(userId)));
		}
		public static FinishTeamModel GetEnemyTeam(this FinishTeamMultiModel finish)
		{
			int userId = Session.current.user.id;
			return finish.m_teams.FirstOrDefault(x => !x.players.Any(p => p.IsSameUser(userId)));
		}
		public static bool IsLeftTeamWin(this FinishTeamMultiModel finish)
		{
			// The comparison is strict: left 120 against right 120 gives false here but true in
			// IsDraw. A missing team throws.
			return finish.GetLeftTeam().totalPoint > finish.GetRightTeam().totalPoint;
		}
		public static bool IsOwnTeamWin(this FinishTeamMultiModel finish)
		{
			// Throws if no team contains the session user, or if every team does, because the
			// lookup then returns null.
			return finish.GetOwnTeam().totalPoint > finish.GetEnemyTeam().totalPoint;
		}
		public static bool IsDraw(this FinishTeamMultiModel finish)
		{
			return finish.GetLeftTeam().totalPoint == finish.GetRightTeam().totalPoint;
		}
	}
}
