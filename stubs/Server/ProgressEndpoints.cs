// Part of the stand-in of the game's server (see GameServer.cs).
// The player's progress: the missions (offered, accepted, cleared), the scenes (tutorials) still to run, the city's
// level, and what the actions posted to */execute change of them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn {
	static class ProgressEndpoints {
		public static void Register(GameServer server, Dictionary<string, Func<Call, object>> map) {
			map["/ajax/user-missions/index"] = call => Missions(server, call.Player());
		}

		// A new player starts with the scenes of login.json's "scenes" still to run.
		public static void NewPlayer(GameServer server, PlayerRecord record) {
			var template = (Dictionary<string, object>)server.data.Template("login");
			record.scenes = ((List<object>)template["scenes"]).Select(id => (int)PlainTree.Long(id)).ToList();
		}

		// The record's part of SingleLoginModel: its missions and the scenes it has not finished.
		public static void Login(GameServer server, PlayerRecord player, Dictionary<string, object> tree) {
			tree["missions"] = Missions(server, player);
			tree["scenes"] = player.scenes.Select(id => (object)(long)id).ToList();
		}

		// List<MissionModel>: every mission of the table the player has not finished, accepted or not, with the
		// progress the client last sent.
		public static List<object> Missions(GameServer server, PlayerRecord player) {
			var result = new List<object>();
			foreach (Dictionary<string, object> row in server.data.Rows("mission")) {
				var id = (int)PlainTree.Long(row["id"]);
				var own = player.missions.FirstOrDefault(m => m.missionId == id);
				if (own != null && own.finished) continue;
				var mission = PlainTree.Dic("hash", Hash(id), "missionId", (long)id, "started", own != null && own.started, "finished", false);
				if (own != null && own.progresses != null) mission["progresses"] = PlainTree.FromNode(own.progresses);
				result.Add(mission);
			}
			return result;
		}

		static string Hash(int missionId) {
			return "mission-" + missionId;
		}

		// What the posted actions change of the record (called under the store's lock): a scene completed, a
		// mission accepted, moved on or finished, a level reached. A combined action carries its parts in "actions".
		public static void Apply(PlayerRecord record, object posted) {
			var actions = posted is Dictionary<string, object> data && data.TryGetValue("actions", out var list) ? list as List<object> : null;
			if (actions == null) return;
			foreach (var action in actions.OfType<Dictionary<string, object>>()) {
				Apply(record, action);
				switch (PlainTree.Str(action.GetValueOrDefault("action"))) {
				case "Scene_complete":
					record.scenes.Remove((int)PlainTree.Long(action.GetValueOrDefault("sceneId")));
					break;
				case "Mission_start":
					Mission(record, action).started = true;
					Progress(record, action);
					break;
				case "Mission_update":
					Progress(record, action);
					break;
				case "Mission_complete":
					Mission(record, action).finished = true;
					break;
				case "User_levelup":
					record.levelId = Math.Max(record.levelId, (int)PlainTree.Long(action.GetValueOrDefault("levelId")));
					break;
				}
			}
		}

		static MissionRecord Mission(PlayerRecord record, Dictionary<string, object> action) {
			var hash = PlainTree.Str(action.GetValueOrDefault("hash")) ?? "";
			var id = hash.StartsWith("mission-") && int.TryParse(hash.Substring("mission-".Length), out var n) ? n : 0;
			var mission = record.missions.FirstOrDefault(m => m.missionId == id);
			if (mission == null) record.missions.Add(mission = new MissionRecord { missionId = id });
			return mission;
		}

		static void Progress(PlayerRecord record, Dictionary<string, object> action) {
			if (action.TryGetValue("progresses", out var progresses) && progresses != null) {
				Mission(record, action).progresses = JsonNode.Parse(PlainTree.ToJson(progresses));
			}
		}
	}
}
