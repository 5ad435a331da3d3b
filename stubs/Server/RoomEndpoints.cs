// Part of the stand-in of the game's server (see GameServer.cs).
// The rooms where players act together: a friend's city being visited (its owner may join to greet the
// visitors), a rival's city under attack, and a match. The actions posted to social-, attack- and
// multi-plays/execute are numbered in the room's sequence ("sequence"), answered back to the sender in the
// envelope's "actions" and pushed to the room's other players over the realtime channel (ActionMsg); a client
// that missed some asks for them again (*/request). A friend's city counts on from its owner's version, so the
// owner's own session, greeting them, reads the visitors' actions in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using President;
using President.Networking;

namespace ServerStandIn {
	static class RoomEndpoints {
		sealed class Room {
			public string key;
			public PlayerRecord owner;                       // the city's owner (null for a rival from the data files or a match)
			public int version;                              // the sequence of the last action
			public readonly List<Dictionary<string, object>> actions = new List<Dictionary<string, object>>();
			public readonly HashSet<int> members = new HashSet<int>();
		}

		static readonly object s_lock = new object();
		static readonly Dictionary<string, Room> s_rooms = new Dictionary<string, Room>();
		// user id -> the room the player is in
		static readonly Dictionary<int, Room> s_roomOf = new Dictionary<int, Room>();
		static int s_nextAttack = 1;
		// attack id -> the user id of the city attacked
		static readonly Dictionary<int, int> s_attackTargets = new Dictionary<int, int>();
		// attacker's user id -> the user id of the city of the attacker's last attack
		static readonly Dictionary<int, int> s_attacking = new Dictionary<int, int>();

		public static void Register(GameServer server, Dictionary<string, Func<Call, object>> map) {
			// Attack ids number on from the highest the records keep.
			lock (s_lock) s_nextAttack = Math.Max(s_nextAttack, server.records.All().SelectMany(r => r.attacked).Select(a => a.id + 1).DefaultIfEmpty(1).Max());
			// A visit, or the owner's greeting: the player joins the room of the city of "userId" and meets the players there.
			map["/ajax/social-plays/join"] = call => {
				var me = call.Player();
				var ownerId = call.Int("userId");
				var owner = server.records.ById(ownerId);
				Room room;
				lock (s_lock) {
					room = call.Bool("forceNpc") || owner == null ? Enter(me, "attack:" + me.userId, null) : Enter(me, "city:" + ownerId, owner);
				}
				// The owner greeting: its session still counts its own city's version, and asks the room for the rest.
				if (room.owner != null && room.owner.userId == me.userId) call.version = me.version;
				return Visitors(server, me, room);
			};
			map["/ajax/multi-plays/join"] = call => {
				var me = call.Player();
				lock (s_lock) Enter(me, "multi:" + MatchEndpoints.RoomId(me), null);
				return PlainTree.Dic();
			};
			map["/ajax/social-plays/request"] = call => Request(call);
			map["/ajax/multi-plays/request"] = call => Request(call);
			// The end of an attack: a star for any damage, one for half of it, one for the rival's head office.
			map["/ajax/attack-plays/finish"] = call => {
				var attacked = call.Int("attacked");
				var max = Math.Max(1, call.Int("max"));
				var stars = (attacked > 0 ? 1 : 0) + (attacked * 2 >= max ? 1 : 0) + (call.Bool("headOffice") ? 1 : 0);
				server.Log("attack {0}: {1} of {2} damaged, {3} stars", call.Int("userAttackId"), attacked, max, stars);
				var me = call.Player();
				int targetId;
				Room room;
				List<Dictionary<string, object>> actions;
				lock (s_lock) {
					s_attackTargets.TryGetValue(call.Int("userAttackId"), out targetId);
					actions = s_roomOf.TryGetValue(me.userId, out room) ? room.actions.ToList() : new List<Dictionary<string, object>>();
					Leave(me.userId);
				}
				// A player's city keeps the attack in its attack log, with what was done in it for the replay.
				var target = server.records.ById(targetId);
				if (target != null && target.userId != me.userId) {
					var entry = new AttackRecord { id = call.Int("userAttackId"), attackerId = me.userId, time = DateTime.UtcNow, actions = JsonNode.Parse(PlainTree.ToJson(actions)) };
					server.records.Update(target, r => r.attacked.Add(entry));
				}
				return PlainTree.Dic("stars", (long)stars);
			};
		}

		// A new attack's id (RivalCityLoginModel.userAttackId).
		public static int NewAttackId() {
			lock (s_lock) return s_nextAttack++;
		}

		// The city an attack is made on by the attacker (a player's, or the rival's from the data files).
		public static void AttackOn(int attackId, PlayerRecord attacker, PlayerRecord target) {
			lock (s_lock) {
				s_attackTargets[attackId] = target.userId;
				s_attacking[attacker.userId] = target.userId;
			}
		}

		// The owner of a city logs in: a player attacking it now (still in the attack's room) is sent
		// Attacker_ownerLogin over the realtime channel, outside the room's sequence.
		public static void OwnerLogin(GameServer server, PlayerRecord owner) {
			List<int> attackers;
			lock (s_lock) attackers = s_attacking.Where(a => a.Value == owner.userId && s_roomOf.TryGetValue(a.Key, out var room) && room.key == "attack:" + a.Key).Select(a => a.Key).ToList();
			var action = PlainTree.Dic("action", "Attacker_ownerLogin", "userId", (long)owner.userId, "time", PlainTree.UnixSeconds(DateTime.UtcNow));
			var msg = PlainTree.Dic("c", (long)MsgType.ACTION, "actions", new List<object> { action });
			foreach (var id in attackers) {
				server.Log("attack on user {0}: Attacker_ownerLogin to user {1}", owner.userId, id);
				Task.Run(async () => {
					if (!await server.realtime.PushTree(id, msg)) server.Log("realtime: user {0} has no channel for the room", id);
				});
			}
		}

		// The version a visitor's session of the owner's city starts from.
		public static int CityVersion(PlayerRecord owner) {
			lock (s_lock) {
				Room room;
				return s_rooms.TryGetValue("city:" + owner.userId, out room) ? room.version : owner.version;
			}
		}

		// The sequence of a room so far (0 for a room nobody is in yet).
		public static int Version(string key) {
			lock (s_lock) {
				Room room;
				return s_rooms.TryGetValue(key, out room) ? room.version : 0;
			}
		}

		// The version the player's session counts: its room's while it is in one, else its record's.
		public static int VersionFor(PlayerRecord player) {
			lock (s_lock) {
				Room room;
				return s_roomOf.TryGetValue(player.userId, out room) ? room.version : player.version;
			}
		}

		// The player is back in the own city: out of any room.
		public static void Home(PlayerRecord player) {
			lock (s_lock) Leave(player.userId);
		}

		// Numbers and relays posted actions when the sender is in a room; false when the sender is in none (the
		// actions are the sender's own city's).
		public static bool Execute(GameServer server, Call call, object posted) {
			var me = call.Player();
			var actions = ((posted as IDictionary<string, object>)?["actions"] as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>().ToList();
			Room room;
			List<int> others;
			lock (s_lock) {
				if (!s_roomOf.TryGetValue(me.userId, out room)) return false;
				foreach (var action in actions) {
					room.version++;
					action["sequence"] = (long)room.version;
					room.actions.Add(action);
				}
				others = room.members.Where(id => id != me.userId).ToList();
				call.version = room.version;
			}
			server.Log("room {0}: {1} from user {2}, version {3}", room.key, string.Join(" ", actions.Select(a => PlainTree.Str(a.GetValueOrDefault("action")))), me.userId, room.version);
			server.records.Update(me, r => r.log.Add(new LogEntry { time = DateTime.UtcNow, path = call.entry.path, data = JsonNode.Parse(PlainTree.ToJson(posted)) }));
			call.actions = actions.Cast<object>().ToList();
			var msg = PlainTree.Dic("c", (long)MsgType.ACTION, "actions", call.actions);
			foreach (var id in others) {
				Task.Run(async () => {
					if (!await server.realtime.PushTree(id, msg)) server.Log("realtime: user {0} has no channel for the room", id);
				});
			}
			return true;
		}

		// The actions of the sender's room from "version" on.
		static object Request(Call call) {
			var me = call.Player();
			var from = call.Int("version");
			lock (s_lock) {
				Room room;
				if (!s_roomOf.TryGetValue(me.userId, out room)) throw new CallError(ErrorType.WARNING, "The player is in no room.");
				call.actions = room.actions.Where(a => PlainTree.Long(a["sequence"]) >= from).Cast<object>().ToList();
				call.version = room.version;
			}
			return PlainTree.Dic();
		}

		static Room Enter(PlayerRecord player, string key, PlayerRecord owner) {
			Leave(player.userId);
			Room room;
			if (!s_rooms.TryGetValue(key, out room)) {
				room = new Room { key = key, owner = owner, version = owner != null ? owner.version : 0 };
				s_rooms[key] = room;
			}
			room.members.Add(player.userId);
			s_roomOf[player.userId] = room;
			return room;
		}

		static void Leave(int userId) {
			Room room;
			if (!s_roomOf.TryGetValue(userId, out room)) return;
			s_roomOf.Remove(userId);
			room.members.Remove(userId);
			if (room.members.Count == 0) s_rooms.Remove(room.key);
		}

		// List<VisitorModel>: the other players in the room.
		static object Visitors(GameServer server, PlayerRecord me, Room room) {
			List<int> ids;
			lock (s_lock) ids = room.members.Where(id => id != me.userId && (room.owner == null || id != room.owner.userId)).ToList();
			return ids.Select(server.records.ById).Where(v => v != null).Select(v => (object)PlainTree.Dic(
				"name", v.name, "id", (long)v.userId, "passportId", (long)v.passportId,
				"clothVariationNum", (long)v.clothVariationNum, "skinVariationNum", (long)v.skinVariationNum,
				"levelId", (long)v.levelId, "isFollow", me.follows.Contains(v.userId), "isFollower", v.follows.Contains(me.userId))).ToList();
		}

		// The players visiting the owner's city now.
		public static bool HasVisitors(PlayerRecord owner) {
			lock (s_lock) {
				Room room;
				return s_rooms.TryGetValue("city:" + owner.userId, out room) && room.members.Any(id => id != owner.userId);
			}
		}
	}
}
