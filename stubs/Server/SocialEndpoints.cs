// Part of the stand-in of the game's server (see GameServer.cs).
// The endpoints among players: friends (search, follow, block), rankings of the players the server knows,
// and the present box.
using System;
using System.Collections.Generic;
using System.Linq;
using President;

namespace ServerStandIn {
	/// <summary>
	/// Serves the friend, ranking and present endpoints from the server's player records. Register
	/// maps each path to a handler that reads the caller with call.Player() and builds a reply tree
	/// with PlainTree. Follow and block changes go through Relate, which rejects a missing user or
	/// the caller, updates only the caller's record and answers with FriendUsers' lists. Friend and
	/// present lists page by limit and offset, 50 by default, and Others leaves out the caller and
	/// anyone blocked either way. Rankings sort by points, level, then user id, and Accept moves
	/// presents into gold, coin or items within one Update.
	/// </summary>
	static class SocialEndpoints {
		const int PAGE_SIZE = 50;
		const int RECOMMENDED = 10;

		public static void Register(GameServer server, Dictionary<string, Func<Call, object>> map) {
			// Friends
			map["/ajax/user-friends/index"] = call => FriendUsers(server, call.Player());
			map["/ajax/user-friends/follow"] = call => Relate(server, call, (me, other) => { if (!me.follows.Contains(other)) me.follows.Add(other); });
			map["/ajax/user-friends/release"] = call => Relate(server, call, (me, other) => me.follows.Remove(other));
			map["/ajax/user-friends/block"] = call => Relate(server, call, (me, other) => {
				me.follows.Remove(other);
				if (!me.blocks.Contains(other)) me.blocks.Add(other);
			});
			map["/ajax/user-friends/block-cancel"] = call => Relate(server, call, (me, other) => me.blocks.Remove(other));
			map["/ajax/user-friends/follow-status"] = call => {
				var me = call.Player();
				var other = server.records.ById(call.Int("visitorUserId"));
				return PlainTree.Dic(
					"isFollow", other != null && me.follows.Contains(other.userId),
					"isFollower", other != null && other.follows.Contains(me.userId),
					"isBlock", other != null && me.blocks.Contains(other.userId),
					"isBlocked", other != null && other.blocks.Contains(me.userId));
			};
			map["/ajax/user-friends/follow-list"] = call => Page(server, call, (me, other) => me.follows.Contains(other.userId));
			map["/ajax/user-friends/follower-list"] = call => Page(server, call, (me, other) => other.follows.Contains(me.userId));
			map["/ajax/user-friends/f4f-list"] = call => Page(server, call, (me, other) => me.follows.Contains(other.userId) && other.follows.Contains(me.userId));
			map["/ajax/user-friends/block-list"] = call => Page(server, call, (me, other) => me.blocks.Contains(other.userId));
			map["/ajax/user-friends/recommend"] = call => {
				var me = call.Player();
				return UserList(me, Others(server, me).Where(o => !me.follows.Contains(o.userId)).Take(RECOMMENDED));
			};
			map["/ajax/user-friends/search"] = call => {
				var me = call.Player();
				var code = (call.Str("code") ?? "").Trim();
				var found = Others(server, me).Where(o => code.Length > 0 &&
					(string.Equals(Endpoints.InviteCode(o), code, StringComparison.OrdinalIgnoreCase) || (o.name ?? "").IndexOf(code, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
				// A code of nobody is a WARNING, which the game shows.
				if (found.Count == 0) throw new CallError(ErrorType.WARNING, "No player has this invite code.");
				return UserList(me, found);
			};
			map["/ajax/user-friends/status-list"] = call => {
				var me = call.Player();
				var ids = call.Ints("userIds");
				return UserList(me, ids.Select(server.records.ById).Where(o => o != null));
			};
			map["/ajax/users/good"] = call => {
				var other = server.records.ById(call.Int("userId"));
				if (other != null) server.records.Update(other, r => r.good++);
				return PlainTree.Dic("time", PlainTree.UnixSeconds(DateTime.UtcNow));
			};

			// Rankings
			map["/ajax/ranking/list"] = call => Ranking(server, call);
			map["/ajax/ranking/result"] = call => RankingResult(server, call.Player());
			// The rewards of each rank band (Data/ranking-reward.json).
			map["/ajax/ranking/reward"] = call => server.data.Template("ranking-reward");

			// Presents
			map["/ajax/user-present/index"] = call => {
				var me = call.Player();
				var limit = call.Int("limit") > 0 ? call.Int("limit") : PAGE_SIZE;
				return me.presents.Skip(Math.Max(0, call.Int("offset"))).Take(limit).Select(p => (object)PresentTree(p)).ToList();
			};
			map["/ajax/user-present/count"] = call => PlainTree.Dic("notice", (long)call.Player().presents.Count);
			map["/ajax/user-present/accept"] = call => Accept(server, call.Player(), p => p.id == call.Int("userPresentId"));
			map["/ajax/user-present/accept-all"] = call => Accept(server, call.Player(), p => true);
		}

		static IEnumerable<PlayerRecord> Others(GameServer server, PlayerRecord me) {
			return server.records.All().Where(o => o.userId != me.userId && !me.blocks.Contains(o.userId) && !o.blocks.Contains(me.userId));
		}

		// UserRelationshipModel of other as me sees it.
		public static Dictionary<string, object> Relation(PlayerRecord me, PlayerRecord other) {
			return PlainTree.Dic(
				"id", (long)other.userId,
				"name", other.name,
				"companyId", (long)other.companyId,
				"areaId", 1L,
				"follow", me.follows.Contains(other.userId),
				"follower", other.follows.Contains(me.userId),
				"levelId", (long)other.levelId,
				"isOnline", false,
				"region", President.Networking.ApiRegionManager.DEFAULT_REGION,
				"rating", PlainTree.Dic("id", 1L, "point", (long)other.point));
		}

		// List<FriendEventModel> of the polling: each open mission (started, not finished) with a townsperson of the
		// players this player follows; the key holds the friend's user id, then the mission's id. A challenge's key
		// holds the tournament, then the challenge (the friend's, by its user id), as DummyMissionModel reads them.
		public static List<object> FriendEvents(GameServer server, PlayerRecord me) {
			var rows = server.data.Rows("mission").Cast<Dictionary<string, object>>().ToList();
			var withMob = rows.Where(row => row.ContainsKey("mobId")).Select(row => (int)PlainTree.Long(row["id"])).ToList();
			var challenges = rows.Where(row => PlainTree.Long(row.GetValueOrDefault("balloonType")) == (long)President.Models.Defs.FeelingType.CHALLENGE).Select(row => (int)PlainTree.Long(row["id"])).ToList();
			return me.follows.Select(server.records.ById).Where(friend => friend != null)
				.SelectMany(friend => friend.missions.Where(m => m.started && !m.finished && withMob.Contains(m.missionId))
					.Select(m => (object)PlainTree.Dic("key", challenges.Contains(m.missionId) ? "tournament-" + MatchEndpoints.TOURNAMENT_ID + "-challenge-" + friend.userId
						: "friend-" + friend.userId + "-mission-" + m.missionId, "missionId", (long)m.missionId))).ToList();
		}

		static object UserList(PlayerRecord me, IEnumerable<PlayerRecord> users) {
			return PlainTree.Dic("users", users.Select(o => (object)Relation(me, o)).ToList());
		}

		static object Page(GameServer server, Call call, Func<PlayerRecord, PlayerRecord, bool> which) {
			var me = call.Player();
			var limit = call.Int("limit") > 0 ? call.Int("limit") : PAGE_SIZE;
			return UserList(me, server.records.All().Where(o => o.userId != me.userId && which(me, o)).Skip(Math.Max(0, call.Int("offset"))).Take(limit));
		}

		// FriendUserModel.
		static object FriendUsers(GameServer server, PlayerRecord me) {
			var all = server.records.All().Where(o => o.userId != me.userId).ToList();
			var follows = all.Where(o => me.follows.Contains(o.userId)).Select(o => (object)Relation(me, o)).ToList();
			var followers = all.Where(o => o.follows.Contains(me.userId)).Select(o => (object)Relation(me, o)).ToList();
			return PlainTree.Dic("follows", follows, "followers", followers, "followCount", (long)follows.Count, "followerCount", (long)followers.Count);
		}

		// Follow, release, block or unblock the user of "userId": the change goes to the sender's record.
		static object Relate(GameServer server, Call call, Action<PlayerRecord, int> change) {
			var me = call.Player();
			var other = server.records.ById(call.Int("userId"));
			if (other == null || other.userId == me.userId) throw new CallError(ErrorType.WARNING, "There is no such user.");
			server.records.Update(me, r => change(r, other.userId));
			return FriendUsers(server, me);
		}

		// The players of a week's ranking by points, then level: this week's, or last week's (the players whose
		// record was made before this week began).
		static List<PlayerRecord> Ranked(IEnumerable<PlayerRecord> players, bool lastWeek) {
			var week = Endpoints.WeekStart(DateTime.UtcNow);
			return players.Where(r => !lastWeek || r.createdAt < week)
				.OrderByDescending(r => r.point).ThenByDescending(r => r.levelId).ThenBy(r => r.userId).ToList();
		}

		// PlayerRankingAllList.Response: type 1 every player, 2 the players of companyId, 3 the player and
		// those followed; this week's or, with lastWeek, last week's.
		static object Ranking(GameServer server, Call call) {
			var me = call.Player();
			IEnumerable<PlayerRecord> players = server.records.All();
			if (call.Int("type") == 2) players = players.Where(r => r.companyId == call.Int("companyId"));
			if (call.Int("type") == 3) players = players.Where(r => r.userId == me.userId || me.follows.Contains(r.userId));
			var lastWeek = call.Int("lastWeek") == 1;
			var ranked = Ranked(players, lastWeek);
			var page = Math.Max(0, call.Int("page") - 1);
			var list = ranked.Skip(page * PAGE_SIZE).Take(PAGE_SIZE).Select((r, i) => (object)PlainTree.Dic(
				"rank", (long)(page * PAGE_SIZE + i + 1),
				"point", (long)r.point,
				"user", Relation(me, r))).ToList();
			var myRank = ranked.FindIndex(r => r.userId == me.userId);
			var week = Endpoints.WeekStart(DateTime.UtcNow);
			var response = PlainTree.Dic(
				"userRankingList", list,
				"endAt", PlainTree.UnixSeconds(lastWeek ? week : week.AddDays(7)),
				"banner", PlainTree.Dic("path", ""));
			if (myRank >= 0) {
				response["playerRank"] = (long)(myRank + 1);
				response["playerPoint"] = (long)me.point;
			}
			return response;
		}

		// PeriodicPlayerRanking.ResponseModel: last week's result, each company's points and the player's place
		// among last week's players, with the rewards of that place's band (the winning company's, or the losing
		// one's, for the player's company).
		static object RankingResult(GameServer server, PlayerRecord me) {
			var ranked = Ranked(server.records.All(), true);
			var companies = server.data.Rows("company").OfType<Dictionary<string, object>>().Select(c => PlainTree.Long(c["id"]))
				.ToDictionary(id => id, id => (long)ranked.Where(r => r.companyId == id).Sum(r => r.point));
			var rank = ranked.FindIndex(r => r.userId == me.userId) + 1;
			var rewards = (Dictionary<string, object>)server.data.Template("ranking-reward");
			var won = companies.Values.All(dp => dp <= companies[me.companyId]);
			var rate = PlainTree.Dic("id", 1L, "point", (long)me.point);
			return PlainTree.Dic(
				"companyResults", companies.Select(c => (object)PlainTree.Dic("companyId", c.Key, "dp", c.Value)).ToList(),
				"individualResult", PlainTree.Dic(
					"dp", (long)me.point,
					"leagueRanking", (long)rank,
					"leagueRankingTotal", (long)ranked.Count,
					"rewards", BandRewards(rewards["individualRewards"], rank),
					"companyRewards", BandRewards(rewards[won ? "winTeamRewards" : "loseTeamRewards"], rank),
					"beforeRate", rate,
					"afterRate", rate));
		}

		// The rewards of the band (RankingRewardModel) that holds the rank; none outside every band.
		static object BandRewards(object bands, int rank) {
			var band = ((List<object>)bands).Cast<Dictionary<string, object>>()
				.FirstOrDefault(b => PlainTree.Long(b["minRank"]) <= rank && rank <= PlainTree.Long(b["maxRank"]));
			return band != null ? band["rewards"] : new List<object>();
		}

		// PresentModel.
		static Dictionary<string, object> PresentTree(PresentRecord present) {
			return PlainTree.Dic(
				"hash", "present-" + present.id,
				"id", (long)present.id,
				"description", present.description,
				"item", PlainTree.Dic("type", present.rewardType, "value", present.rewardType == "ITEM" ? present.rewardId + "," + present.amount : present.amount.ToString()),
				"createdAt", PlainTree.UnixSeconds(present.createdAt));
		}

		// AcceptModel: the presents taken from the box, their rewards given to the record.
		static object Accept(GameServer server, PlayerRecord me, Func<PresentRecord, bool> which) {
			List<PresentRecord> taken = null;
			server.records.Update(me, r => {
				taken = r.presents.Where(which).ToList();
				foreach (var present in taken) {
					r.presents.Remove(present);
					switch (present.rewardType) {
					case "GOLD": r.gold += present.amount; break;
					case "COIN": r.coin += present.amount; break;
					case "ITEM":
						var item = r.items.FirstOrDefault(i => i.itemId == present.rewardId);
						if (item == null) r.items.Add(new ItemCount { itemId = present.rewardId, count = present.amount });
						else item.count += present.amount;
						break;
					}
				}
			});
			return PlainTree.Dic(
				"user", Endpoints.UserTree(me),
				"gifts", taken.Select(p => (object)PresentTree(p)).ToList(),
				"acceptCount", (long)taken.Count,
				"notice", (long)me.presents.Count);
		}
	}
}
