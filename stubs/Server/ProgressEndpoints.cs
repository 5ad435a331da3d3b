// Part of the stand-in of the game's server (see GameServer.cs).
// The player's progress: the missions (offered, accepted, cleared), the scenes (tutorials) still to run, the city's
// level, and what the actions posted to */execute change of them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using President;

namespace ServerStandIn {
	static class ProgressEndpoints {
		public static void Register(GameServer server, Dictionary<string, Func<Call, object>> map) {
			map["/ajax/user-missions/index"] = call => Missions(server, call.Player());
			map["/ajax/hunt/create"] = call => CreateHunt(server, call.Player(), call.Int("huntId"));
			map["/ajax/capture-achievement/progress"] = call => PictureBook(server, call.Player());
			map["/ajax/capture-achievement/reward"] = call => {
				var target = call.Int("captureTargetId");
				server.records.Update(call.Player(), r => {
					var item = PictureBookTargets(server, r).FirstOrDefault(t => t.id == target);
					if (item == null || item.released <= item.received) throw new CallError(ErrorType.WARNING, "There is no reward to receive.");
					r.pictureBookRewards.Add(target);
					r.presents.Add(new PresentRecord {
						id = r.nextPresentId++, description = "Picture book reward",
						rewardType = "COIN", amount = PICTURE_BOOK_REWARD, createdAt = DateTime.UtcNow,
					});
				});
				return PictureBook(server, call.Player());
			};
		}

		// A hunt in the player's city (HuntingModel): the prey hides in the headquarters, two taps catch it, each
		// paying 10 coins; the catch sends 100 coins to the present box (Apply, Hunt_tap).
		const int HUNT_TAPS = 2;
		const int HUNT_REWARD = 10;
		const int HUNT_COMPLETE_REWARD = 100;

		static object CreateHunt(GameServer server, PlayerRecord player, int huntId) {
			server.records.Update(player, r => r.hunt = new HuntRecord { id = huntId, maxCount = HUNT_TAPS });
			return Hunt(player);
		}

		// The record's hunt (HuntingModel), the prey in the headquarters.
		static Dictionary<string, object> Hunt(PlayerRecord player) {
			var head = ((JsonArray)player.city["buildings"]).FirstOrDefault(b => (int)b["buildingId"] == 1);
			var coin = PlainTree.Dic("type", "COIN", "value", (long)HUNT_REWARD);
			return PlainTree.Dic("id", (long)player.hunt.id, "ownerId", (long)player.userId, "buildingHash", head != null ? (string)head["hash"] : null,
				"maxCount", (long)player.hunt.maxCount, "currentCount", (long)player.hunt.count, "rewards", Enumerable.Range(0, player.hunt.maxCount).Select(i => PlainTree.Copy(coin)).ToList(),
				"completeRewards", new List<object> { PlainTree.Dic("type", "COIN", "value", (long)HUNT_COMPLETE_REWARD) },
				"characterImage", "", "completeTitle", "", "isOpen", player.hunt.open, "expiredAt", PlainTree.UnixSeconds(DateTime.UtcNow.AddDays(1)));
		}

		// The picture book (one capture event): a page for each townsperson with a rewarded message, the times the
		// player took it, and a reward (to the present box) at each goal reached.
		static readonly int[] PICTURE_BOOK_GOALS = { 1, 3, 5 };
		const int PICTURE_BOOK_REWARD = 50;

		sealed class PictureBookTarget {
			public int id, mobId, amount, released, received;
		}

		static List<PictureBookTarget> PictureBookTargets(GameServer server, PlayerRecord player) {
			var result = new List<PictureBookTarget>();
			foreach (Dictionary<string, object> mob in server.data.Rows("mob-master")) {
				var messages = (mob.GetValueOrDefault("mobMessages") as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>()
					.Where(m => m.GetValueOrDefault("rewards") is List<object> rewards && rewards.Count > 0)
					.Select(m => (int)PlainTree.Long(m["id"])).ToList();
				if (messages.Count == 0) continue;
				var mobId = (int)PlainTree.Long(mob["id"]);
				var amount = player.mobMessages.Count(messages.Contains);
				result.Add(new PictureBookTarget {
					id = mobId, mobId = mobId, amount = amount,
					released = PICTURE_BOOK_GOALS.Count(goal => amount >= goal),
					received = player.pictureBookRewards.Count(x => x == mobId),
				});
			}
			return result;
		}

		// PictureBookItemListModel
		static object PictureBook(GameServer server, PlayerRecord player) {
			var targets = PictureBookTargets(server, player);
			var items = targets.Select((t, i) => (object)PlainTree.Dic(
				"id", (long)t.id, "number", (long)(i + 1), "mobId", (long)t.mobId,
				"name", "", "description", "", "extraNote", "", "imageName", "", "backgroundName", "", "modelName", "",
				"modelOffsetX", 0L, "modelOffsetY", 0L, "modelScale", 100L, "amount", (long)t.amount,
				"nextGoalType", "COUNT", "nextGoalValue", (long)PICTURE_BOOK_GOALS.FirstOrDefault(goal => goal > t.amount),
				"goalText1", "", "goalText2", "", "goalText3", "",
				"nextRewardType", "COIN", "nextRewardValue", (long)PICTURE_BOOK_REWARD,
				"releasedRewardCount", (long)t.released, "receivedRewardCount", (long)t.received,
				"hasUnopenedReward", t.released > t.received)).ToList();
			return PlainTree.Dic("id", 1L, "nextId", 0L, "previousId", 0L, "headImageName", "", "discoveryImageName", "",
				"capturedTargetCount", (long)targets.Count(t => t.amount > 0), "totalTargetCount", (long)targets.Count,
				"receivedRewardCount", (long)targets.Sum(t => t.received), "totalRewardCount", (long)(targets.Count * PICTURE_BOOK_GOALS.Length),
				"targets", items);
		}

		// A new player starts with the scenes of login.json's "scenes" still to run, its "reservedHappenings" and its
		// "surprise".
		public static void NewPlayer(GameServer server, PlayerRecord record) {
			var template = (Dictionary<string, object>)server.data.Template("login");
			record.scenes = ((List<object>)template["scenes"]).Select(id => (int)PlainTree.Long(id)).ToList();
			record.reservedHappenings = (JsonArray)JsonNode.Parse(PlainTree.ToJson(template["reservedHappenings"]));
			if (template.TryGetValue("surprise", out var surprise) && surprise != null) record.surprise = (JsonObject)JsonNode.Parse(PlainTree.ToJson(surprise));
		}

		// The record's part of SingleLoginModel: its missions, the scenes it has not finished and the hunt going on.
		public static void Login(GameServer server, PlayerRecord player, Dictionary<string, object> tree) {
			tree["missions"] = Missions(server, player);
			if (player.hunt != null) tree["hunt"] = Hunt(player);
			tree["reservedHappenings"] = PlainTree.FromNode(player.reservedHappenings);
			tree["happenings"] = PlainTree.FromNode(player.happenings);
			// The surprise until it is opened (SurpriseModel).
			tree.Remove("surprise");
			if (player.surprise != null && !(bool)(player.surprise["opened"] ?? false)) tree["surprise"] = PlainTree.FromNode(player.surprise);
			tree["scenes"] = player.scenes.Concat(LevelScenes(server, player)).Distinct().Select(id => (object)(long)id).ToList();
		}

		// The scenes of the table that start at a city level (a LEVEL trigger), while the player has not completed them:
		// the client runs each when its level is reached.
		static IEnumerable<int> LevelScenes(GameServer server, PlayerRecord player) {
			return server.data.Rows("scene").OfType<Dictionary<string, object>>()
				.Where(row => (row.GetValueOrDefault("triggers") as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>()
					.Any(t => PlainTree.Str(t.GetValueOrDefault("type")) == "LEVEL"))
				.Select(row => (int)PlainTree.Long(row["id"])).Where(id => !player.finishedScenes.Contains(id));
		}

		// List<MissionModel>: every mission of the table the player has not finished, accepted or not, with the
		// progress the client last sent. A row whose townsperson brings a visit or a challenge (balloonType TRAVEL,
		// CHALLENGE) is a friend's invitation (the polling's events), not the player's own mission.
		public static List<object> Missions(GameServer server, PlayerRecord player) {
			var result = new List<object>();
			foreach (Dictionary<string, object> row in server.data.Rows("mission")) {
				var balloon = row.GetValueOrDefault("balloonType");
				if (balloon != null && (PlainTree.Long(balloon) == (long)President.Models.Defs.FeelingType.TRAVEL || PlainTree.Long(balloon) == (long)President.Models.Defs.FeelingType.CHALLENGE)) continue;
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
					record.finishedScenes.Add((int)PlainTree.Long(action.GetValueOrDefault("sceneId")));
					break;
				case "Hunt_tap":
					if (record.hunt == null || record.hunt.id != (int)PlainTree.Long(action.GetValueOrDefault("userHuntId"))) break;
					record.hunt.count = (int)PlainTree.Long(action.GetValueOrDefault("count"));
					if (record.hunt.count < record.hunt.maxCount) break;
					record.hunt = null;
					record.presents.Add(new PresentRecord {
						id = record.nextPresentId++, description = "Hunt reward",
						rewardType = "COIN", amount = HUNT_COMPLETE_REWARD, createdAt = DateTime.UtcNow,
					});
					break;
				case "Happening_create":
					// The reserve breaks out in the building.
					var id = PlainTree.Long(action.GetValueOrDefault("userHappeningId"));
					var reserve = record.reservedHappenings.FirstOrDefault(h => (long)h["userHappeningId"] == id);
					if (reserve == null) break;
					record.reservedHappenings.Remove(reserve);
					record.happenings.Add(new JsonObject {
						["happeningType"] = "BUILDING", ["userHappeningId"] = id, ["happeningParamId"] = PlainTree.Long(action.GetValueOrDefault("happeningParamId")),
						["startedAt"] = PlainTree.Long(action.GetValueOrDefault("time")), ["seed"] = PlainTree.Long(action.GetValueOrDefault("seed")),
						["buildingHash"] = PlainTree.Str(action.GetValueOrDefault("hash")), ["rewards"] = reserve["rewards"]?.DeepClone() });
					break;
				case "Happening_complete":
					var done = record.happenings.FirstOrDefault(h => (long)h["userHappeningId"] == PlainTree.Long(action.GetValueOrDefault("userHappeningId")));
					if (done != null) record.happenings.Remove(done);
					break;
				case "Surprise_tap":
					if (record.surprise != null) record.surprise["totalCount"] = (long)record.surprise["totalCount"] + PlainTree.Long(action.GetValueOrDefault("count"));
					break;
				case "Surprise_open":
					if (record.surprise != null) record.surprise["opened"] = true;
					break;
				case "Hunt_send":
					// Friends were asked to help.
					if (record.hunt != null) record.hunt.open = true;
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
				case "MobMessage_reward":
					record.mobMessages.Add((int)PlainTree.Long(action.GetValueOrDefault("mobMessageId")));
					break;
				case "User_levelup":
					record.levelId = Math.Max(record.levelId, (int)PlainTree.Long(action.GetValueOrDefault("levelId")));
					break;
				}
			}
		}

		// What the server fills in of the posted surprise actions, sent back as its own actions: the taps of all
		// (Surprise_tap's totalCount), the chest's time and rewards (Surprise_complete), the rewards opened
		// (Surprise_open): the surprise's defaultReward. Called after Apply.
		public static void Reply(Call call, object posted) {
			var actions = posted is Dictionary<string, object> data && data.TryGetValue("actions", out var list) ? list as List<object> : null;
			var surprise = call.record.surprise;
			if (actions == null || surprise == null) return;
			foreach (var action in actions.OfType<Dictionary<string, object>>()) {
				var type = PlainTree.Str(action.GetValueOrDefault("action"));
				if (type != "Surprise_tap" && type != "Surprise_complete" && type != "Surprise_open") continue;
				var reply = (Dictionary<string, object>)PlainTree.Copy(action);
				reply["actionHash"] = Guid.NewGuid().ToString("N");
				if (type == "Surprise_tap") reply["totalCount"] = (long)surprise["totalCount"];
				if (type == "Surprise_complete") reply["expire"] = PlainTree.UnixSeconds(DateTime.UtcNow.AddSeconds((long)surprise["duration"]));
				if (type != "Surprise_tap") reply["rewards"] = new List<object> { PlainTree.FromNode(surprise["defaultReward"]) };
				if (call.actions == null) call.actions = new List<object>();
				call.actions.Add(reply);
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
