// Part of the stand-in of the game's server (see GameServer.cs).
// Matchmaking and multiplayer. Matchmaking completes at once: the request that enters a match answers the
// room, and the realtime channel then pushes MatchingCompleteMsg with a room of the player and an opponent,
// the most recently seen other player, or a rival made from the data files when the server knows nobody else.
// The match's login carries the event panels and the start's instructions of Data/multi-login.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using President;
using President.Networking;

namespace ServerStandIn {
	static class MatchEndpoints {
		public const long TOURNAMENT_ID = 1;
		// Gives the client time to read the answer that entered the match before the match completes.
		const int COMPLETE_DELAY_MS = 500;
		const int RIVAL_ID = 900001;
		// The opponent's city lies beside the player's in a multiplayer area.
		const int RIVAL_OFFSET_X = 30;
		// A match of the stand-in's tournament lasts this long (seconds): short, so that a run sees it end.
		const long MATCH_SECONDS = 35;
		// The stock cost a deck may hold (building.json "stockCost").
		const long DECK_CAPACITY = 5;

		sealed class Room {
			public int id;
			public PlayerRecord player;
			public PlayerRecord rival;
			public DateTime startAt = DateTime.UtcNow;
		}

		static readonly object s_lock = new object();
		static int s_nextRoom = 1;
		static readonly Dictionary<int, Room> s_rooms = new Dictionary<int, Room>();
		static readonly Dictionary<int, Room> s_roomOf = new Dictionary<int, Room>();

		public static void Register(GameServer server, Dictionary<string, Func<Call, object>> map) {
			map["/ajax/tournaments/index"] = call => new List<object> { Tournament(server) };
			// The player's PvP status, read on entering the city: in no match, no PvP played yet.
			map["/ajax/multi-plays/show"] = call => PlainTree.Dic("type", "NONE", "mission", PlainTree.Dic("condition", PlainTree.Dic("pvpCount", 0L)));
			map["/ajax/multi-plays/prepare"] = call => server.realtime.Setting(call.Player());
			map["/ajax/multi-plays/bind"] = call => server.realtime.Setting(call.Player());
			map["/ajax/social-plays/bind"] = call => {
				var setting = (Dictionary<string, object>)server.realtime.Setting(call.Player());
				setting["visitors"] = new List<object>();
				return setting;
			};
			// The deck the player takes into the match is kept with the matchmaking (logged here); the answer is the meta.
			map["/ajax/user-matchings/setup"] = call => {
				var deck = call.Tree("deck") as Dictionary<string, object>;
				var count = deck == null ? 0 : new[] { "fields", "params" }.Sum(k => (deck.GetValueOrDefault(k) as List<object>)?.Count ?? 0);
				server.Log("deck of user {0} for tournament {1}: {2} buildings", call.Player().userId, call.Int("multiId"), count);
				return "";
			};
			// DeckCostLimitModel: the cost a deck may hold; no buildings of other areas or of storage here.
			map["/ajax/user-matchings/stock-capacity"] = call => PlainTree.Dic("capacity", DECK_CAPACITY, "otherAreaBuildings", new List<object>(), "stockBuildings", new List<object>());
			foreach (var path in new[] { "/ajax/user-matchings/entry", "/ajax/user-matchings/create", "/ajax/user-matchings/create-team",
					"/ajax/user-matchings/input", "/ajax/user-matchings/input-team", "/ajax/user-matchings/ai" }) {
				map[path] = call => Enter(server, call);
			}
			map["/ajax/user-matchings/show"] = call => Match(server, RoomOf(call.Player()));
			map["/ajax/user-matchings/refresh"] = call => Match(server, RoomOf(call.Player()));
			map["/ajax/multi-areas/show"] = call => RoomTree(RoomOf(call.Player()));
			map["/ajax/user-multi-areas/show"] = call => {
				var tree = MultiLogin(server, RoomOf(call.Player()));
				// The match's event panels and the instructions its start plays, from Data/multi-login.json.
				foreach (var entry in (Dictionary<string, object>)server.data.Template("multi-login")) tree[entry.Key] = entry.Value;
				return tree;
			};
			map["/ajax/user-multi-areas/reward"] = call => Finish(server, call);

			// Visits: another player's city (or the rival's from the data files) as the visitor sees it.
			map["/ajax/users/show-friend"] = call => {
				var tree = VisitTree(OtherOrRival(server, call, "userId"));
				tree["visitors"] = new List<object>();
				return tree;
			};
			map["/ajax/users/show-rival-city"] = call => {
				var target = OtherOrRival(server, call, "userId");
				var tree = VisitTree(target);
				var attackId = RoomEndpoints.NewAttackId();
				RoomEndpoints.AttackOn(attackId, call.Player(), target);
				tree["userAttackId"] = (long)attackId;
				// Short, as the stand-in's match is: seconds to place the attackers, then to attack.
				tree["prepareTimeDuration"] = 10L;
				tree["attackTimeDuration"] = 20L;
				return tree;
			};
			map["/ajax/users/show-official-city"] = call => VisitTree(OtherOrRival(server, call, "userId"));
			// List<AttackLogModel>: the attacks on the player's city (with onlyNew, those since the login before this one).
			map["/ajax/attack-plays/log"] = call => {
				var me = call.Player();
				return me.attacked.Where(a => !call.Bool("onlyNew") || a.time > me.previousLoginAt).Select(a => (object)PlainTree.Dic(
					"userAttackId", (long)a.id,
					"user", SocialEndpoints.Relation(me, server.records.ById(a.attackerId) ?? Rival(server, me)),
					"attackTime", PlainTree.UnixSeconds(a.time))).ToList();
			};
			map["/ajax/attack-plays/entry"] = call => SocialEndpoints.Relation(call.Player(), OtherOrRival(server, call, "targetUserId"));
			map["/ajax/attack-plays/revenge-entry"] = call => SocialEndpoints.Relation(call.Player(), OtherOrRival(server, call, "userId"));
			map["/ajax/user-friends/attack-target"] = call => {
				var me = call.Player();
				var others = server.records.All().Where(r => r.userId != me.userId && !me.blocks.Contains(r.userId)).ToList();
				if (others.Count == 0) others.Add(Rival(server, me));
				return PlainTree.Dic("users", others.Select(o => (object)SocialEndpoints.Relation(me, o)).ToList());
			};
			// A replay shows an attack on the player's city; else it, like a bet, shows the player's last match, or a new one against the rival.
			map["/ajax/user-multi-areas/show-replay"] = call => {
				// An attack on the player's city (its attack log's id): the city with what the attacker did in it.
				var me = call.Player();
				var attack = me.attacked.LastOrDefault(a => a.id == call.Int("multiAreaId"));
				if (attack != null) {
					var city = VisitTree(me);
					city["actions"] = PlainTree.FromNode(attack.actions);
					city["attackerUserId"] = (long)attack.attackerId;
					return city;
				}
				var room = LastOrNewRoom(server, me);
				var tree = VisitTree(room.rival);
				tree["actions"] = new List<object>();
				tree["attackerUserId"] = (long)room.player.userId;
				return tree;
			};
			// Bets: the matches going on that the player is not in (a match of two rivals when there is none), a
			// match shown to bet on, and the stake, which leaves the player's coins.
			map["/ajax/user-multi-areas/bet-list"] = call => PlainTree.Dic("multiAreaIds", BetRooms(server, call.Player()).Select(r => (object)(long)r.id).ToList());
			map["/ajax/user-multi-areas/bet"] = call => {
				var chip = PlainTree.Long(call.Arg("chip"));
				var me = call.Player();
				if (chip <= 0 || chip > me.coin) throw new CallError(ErrorType.WARNING, "The stake is not within the player's coins.");
				server.records.Update(me, r => r.coin -= (int)chip);
				server.Log("bet of user {0} in match {1}: {2} coins on team {3}", me.userId, call.Int("multiAreaId"), chip, call.Int("teamId"));
				return PlainTree.Dic();
			};
			map["/ajax/user-multi-areas/show-bet"] = call => {
				Room bet;
				lock (s_lock) s_rooms.TryGetValue(call.Int("multiAreaId"), out bet);
				var tree = MultiLogin(server, bet ?? LastOrNewRoom(server, call.Player()));
				tree["betInfo"] = PlainTree.Dic("actions", new List<object>());
				return tree;
			};
		}

		// The matches going on without the player; when there is none, a new one between two rivals.
		static List<Room> BetRooms(GameServer server, PlayerRecord me) {
			lock (s_lock) {
				var rooms = s_rooms.Values.Where(r => r.player.userId != me.userId && r.rival.userId != me.userId
					&& r.startAt.AddSeconds(MATCH_SECONDS) > DateTime.UtcNow).ToList();
				if (rooms.Count > 0) return rooms;
				var room = new Room { id = s_nextRoom++, player = Rival(server, me), rival = Rival(server, me, 2) };
				s_rooms[room.id] = room;
				return new List<Room> { room };
			}
		}

		static PlayerRecord OtherOrRival(GameServer server, Call call, string arg) {
			return server.records.ById(call.Int(arg)) ?? Rival(server, call.Player());
		}

		static Room LastOrNewRoom(GameServer server, PlayerRecord player) {
			lock (s_lock) {
				Room room;
				if (s_roomOf.TryGetValue(player.userId, out room)) return room;
			}
			return new Room { id = 0, player = player, rival = Rival(server, player) };
		}

		// RivalCityLoginModel (and the other visits): the city of other, with other as its owner.
		static Dictionary<string, object> VisitTree(PlayerRecord other) {
			var city = Endpoints.City(other);
			return PlainTree.Dic(
				"areas", city["areas"],
				"buildings", city["buildings"],
				"reservedHappenings", new List<object>(),
				"happenings", new List<object>(),
				"events", new List<object>(),
				"version", (long)RoomEndpoints.CityVersion(other),
				"self", Endpoints.UserTree(other));
		}

		// TournamentModel: one match of two players, with the rewards of each rank (Data/match-reward.json).
		static Dictionary<string, object> Tournament(GameServer server) {
			return PlainTree.Dic(
				"id", TOURNAMENT_ID, "name", "City Match", "capacity", 2L, "description", "Grow your city faster than your rival.",
				"coin", 1000L, "standbyTime", 30L, "time", MATCH_SECONDS, "timeScale", 1L, "saftySize", 0L, "rewards", server.data.Template("match-reward"));
		}

		public static int RoomId(PlayerRecord player) {
			return RoomOf(player).id;
		}

		static Room RoomOf(PlayerRecord player) {
			lock (s_lock) {
				Room room;
				if (!s_roomOf.TryGetValue(player.userId, out room)) throw new CallError(ErrorType.WARNING, "The player is in no match.");
				return room;
			}
		}

		// Makes the room of the player and an opponent, answers the match, and pushes its completion.
		static object Enter(GameServer server, Call call) {
			var player = call.Player();
			var rival = server.records.All().Where(r => r.userId != player.userId && !player.blocks.Contains(r.userId))
				.OrderByDescending(r => r.lastLoginAt).FirstOrDefault() ?? Rival(server, player);
			Room room;
			lock (s_lock) {
				room = new Room { id = s_nextRoom++, player = player, rival = rival };
				s_rooms[room.id] = room;
				s_roomOf[player.userId] = room;
			}
			var complete = new MatchingCompleteMsg { room = (President.Models.MultiAreaModel)PlainTree.Read(typeof(President.Models.MultiAreaModel), RoomTree(room)) };
			Task.Run(async () => {
				await Task.Delay(COMPLETE_DELAY_MS);
				if (!await server.realtime.Push(player.userId, complete)) server.Log("realtime: user {0} has no channel for the match", player.userId);
			});
			return Match(server, room);
		}

		// A rival from the data files: the new player's city under another company.
		static PlayerRecord Rival(GameServer server, PlayerRecord player, int number = 1) {
			var companies = server.data.Rows("company").Cast<Dictionary<string, object>>().Select(c => (int)PlainTree.Long(c["id"])).ToList();
			return new PlayerRecord {
				userId = RIVAL_ID + number - 1,
				name = number == 1 ? "Rival" : "Rival " + number,
				companyId = companies.FirstOrDefault(id => id != player.companyId, player.companyId),
				coin = 1000,
				city = (JsonObject)JsonNode.Parse(PlainTree.ToJson(server.data.Template("city"))),
			};
		}

		// FinishModel: the two players ranked by the people of their areas that the client posted ("result"), and the
		// rewards of the player's rank.
		static object Finish(GameServer server, Call call) {
			var room = RoomOf(call.Player());
			var areas = (call.Arg("result") as IEnumerable<President.Models.AreaModel>) ?? Enumerable.Empty<President.Models.AreaModel>();
			var people = areas.GroupBy(a => a.userId).ToDictionary(g => g.Key, g => g.Sum(a => a.people));
			Func<PlayerRecord, int> peopleOf = u => people.TryGetValue(u.userId, out var n) ? n : 0;
			var ranked = new[] { room.player, room.rival }.OrderByDescending(peopleOf).ThenBy(u => u == room.player ? 0 : 1).ToList();
			var ranks = ranked.Select((u, i) => (object)PlainTree.Dic(
				"id", (long)u.userId, "name", u.name, "people", (long)peopleOf(u), "coin", (long)u.coin, "rank", (long)(i + 1),
				"passport", MatchingUser(u)["passport"],
				"follow", room.player.follows.Contains(u.userId), "follower", u.follows.Contains(room.player.userId))).ToList();
			server.Log("match {0}: {1}", room.id, string.Join(", ", ranked.Select((u, i) => (i + 1) + ". " + u.name + " " + peopleOf(u))));
			var rank = ranked.IndexOf(room.player) + 1;
			var rewards = ((List<object>)server.data.Template("match-reward")).Where(r => PlainTree.Long(((Dictionary<string, object>)r)["rank"]) == rank).ToList();
			return PlainTree.Dic("ranks", ranks, "rank", (long)rank, "rewards", rewards);
		}

		// MatchMakingModel.
		static object Match(GameServer server, Room room) {
			return PlainTree.Dic(
				"multi", Tournament(server),
				"users", new List<object> { MatchingUser(room.player), MatchingUser(room.rival) },
				"interval", 5L);
		}

		static Dictionary<string, object> MatchingUser(PlayerRecord player) {
			return PlainTree.Dic(
				"id", (long)player.userId,
				"name", player.name,
				"passport", Endpoints.Passport(player),
				"rating", PlainTree.Dic("id", 1L, "point", (long)player.point),
				"rank", 0L);
		}

		// MultiAreaModel.
		static object RoomTree(Room room) {
			return PlainTree.Dic("id", (long)room.id, "users", new List<object> { Endpoints.UserTree(room.player), Endpoints.UserTree(room.rival) });
		}

		// MultiLoginModel: the player's city and the opponent's beside it.
		static Dictionary<string, object> MultiLogin(GameServer server, Room room) {
			var tree = Endpoints.LoginTree(server, room.player);
			tree.Remove("missions");
			tree.Remove("hunt");
			tree.Remove("surprise");
			tree["reservedHappenings"] = new List<object>();
			tree["happenings"] = new List<object>();
			var rivalCity = Endpoints.City(room.rival);
			foreach (Dictionary<string, object> area in (List<object>)rivalCity["areas"]) {
				area["hash"] = "rival-" + area["hash"];
				var range = ((List<object>)area["range"]).Select(v => PlainTree.Long(v)).ToList();
				area["range"] = new List<object> { range[0] + RIVAL_OFFSET_X, range[1], range[2] + RIVAL_OFFSET_X, range[3] };
			}
			foreach (Dictionary<string, object> building in (List<object>)rivalCity["buildings"]) {
				building["hash"] = "rival-" + building["hash"];
				building["x"] = PlainTree.Long(building["x"]) + RIVAL_OFFSET_X;
			}
			((List<object>)tree["areas"]).AddRange((List<object>)rivalCity["areas"]);
			((List<object>)tree["buildings"]).AddRange((List<object>)rivalCity["buildings"]);
			var now = room.startAt;
			tree["multiAreaId"] = (long)room.id;
			tree["version"] = (long)RoomEndpoints.Version("multi:" + room.id);
			tree["others"] = new List<object> { Endpoints.UserTree(room.rival) };
			// The match needs the client's own version ("acv"), as the single login takes it.
			tree["areaSetting"] = PlainTree.Dic("startAt", PlainTree.UnixSeconds(now), "endAt", PlainTree.UnixSeconds(now.AddSeconds(MATCH_SECONDS)), "timeScale", 1L,
				"acv", (long)President.App.Env.compatibilityVersion);
			return tree;
		}
	}
}
