using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;
using static President.Tests.PlayerDriver;

namespace President.Tests
{
	// The progression jobs through the start (stubs/Player), as a player types them: the city's
	// level-up (a park beside the headquarters brings the people to level 2 of stubs/Server/Data/defs/level.json) and
	// the review prompt (constant.json's requestReviewLevel), the townsperson who comes at level 2 with a rewarded
	// message (mob 31 of mob-master.json), the picture book of the townspeople met and its reward, the city log, the
	// rankings and their rewards (and the week's result at the next login), the web pages and the screenshot share
	// (both end at the device: the browser, an SNS app that is not installed); the surprise's gold mine, the hunt's
	// helper and a trouble with its fire station.
	public class ProgressJobsTests
	{
		static readonly TimeSpan Wait = TimeSpan.FromSeconds(40);

		[Fact]
		public void LevelUpTownspersonPictureBookLogsRankingsPagesAndShare()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					// The login's surprise (login.json) shows its gold mine at cell 26,4: three taps dig it out, each
					// counted by the server; the fourth opens its chest, whose 200 coins come with the server's answer.
					var coin = int.Parse(Status(player)["coin"]);
					Assert.Equal("3", Status(player)["surprise"]);
					foreach (var left in new[] { "2", "1", "0" })
					{
						player.Send("tap 26 4");
						WaitStatus(player, s => s["surprise"] == left);
					}
					player.Send("tap 26 4");
					WaitStatus(player, s => s["surprise"] == "none" && int.Parse(s["coin"]) == coin + 200);
					Assert.Equal(3, Actions(data).Count(a => a == "Surprise_tap"));
					WaitRecord(data, r => (bool?)r["surprise"]["opened"] == true, "the surprise opened");

					// A park (row 5 of the shop, 50 coins) next to the headquarters: once built, its 50 people reach level 2.
					coin = int.Parse(Status(player)["coin"]);
					player.Send("OnShop");
					Expect(player, "panel: BuildPanel");
					WaitRows(player, "BuildingList", 6);
					player.Send("row BuildingList 5 OnClick");
					WaitStatus(player, s => s["grid"] == "BuildingPlotter");
					// Put first on the headquarters' cell, it is refused: the refusal floats up and fades.
					player.Send("tap 13 13");
					Thread.Sleep(500);
					player.Send("press Attept");
					Expect(player, "alert: BUILDING_ERROR_FAILED_BY_COLLISION");
					Expect(player, "alert faded: BUILDING_ERROR_FAILED_BY_COLLISION");
					player.Send("tap 16 14");
					Thread.Sleep(500);
					player.Send("press Attept");
					var park = WaitStatus(player, s => int.Parse(s["coin"]) == coin - 50 && s["grid"] == "GridViewer" && s["selected"] != "none")["selected"];
					Repeat(player, "Complete", "state: LevelUpState");
					Expect(player, "panel: PlayerLevelupPanel");
					// The level-up plays until the screen is tapped; level 2 asks for a review.
					Repeat(player, "tap 0 0", "panel: ReviewPanel");
					player.Send("OnLater");
					Expect(player, "state: InGameState");
					// Level 2 starts its scene (below).
					Expect(player, "state: StartTutorialState");
					var status = Status(player);
					Assert.Equal("2", status["level"]);
					Assert.Equal("100", status["people"]);
					WaitRecord(data, r => (int)r["levelId"] == 2, "level 2");

					// Level 2 starts its scene (scene 4 of scene.json, src/Resources/HuntTutorial.json): a hunt, the prey
					// hiding in the headquarters. Each tap on it pays 10 coins and sends it to another building; the
					// second catches it: the hunt's end is shown, its reward sent to the present box.
					WaitRequest(data, "POST /ajax/hunt/create");
					WaitRecord(data, r => r["hunt"] is JsonObject, "the hunt");
					var presents = ((JsonArray)Record(data)["presents"]).Count;
					coin = int.Parse(Status(player)["coin"]);
					Select(player, "14 14", "building-1");
					player.Send("HuntTap");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 10);
					WaitRecord(data, r => (int)r["hunt"]["count"] == 1, "the first catch");
					var hiding = Actions(data, "Hunt_tap").Last()["hash"].ToString();
					var building = ((JsonArray)Record(data)["city"]["buildings"]).FirstOrDefault(b => (string)b["hash"] == hiding);
					Assert.True(building != null || hiding == park, "the prey hides in an unknown building " + hiding);
					Select(player, building != null ? building["x"] + " " + building["y"] : "16 14", hiding);
					player.Send("HuntTap");
					Expect(player, "state: HappeningCompleteState");
					Expect(player, "panel: HappeningCompletePanel");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 20);
					// Closed with the device's back button once the rewards are counted up.
					Repeat(player, "back", "state: InGameState");
					WaitRecord(data, r => r["hunt"] == null && ((JsonArray)r["presents"]).Count == presents + 1, "the hunt's reward");

					// Level 2 brings a townsperson with a message: tapped, the balloon opens; tapped again, it is read
					// and its reward (30 coins) taken.
					coin = int.Parse(Status(player)["coin"]);
					TapMob(player, 31, () => !HasBalloon(player, 31));
					TapMob(player, 31, () => int.Parse(Status(player)["coin"]) == coin + 30);
					WaitRecord(data, r => ((JsonArray)r["mobMessages"]).Any(x => (int)x == 311), "the message taken");
					Assert.Contains("MobMessage_reward", Actions(data));

					// The picture book has the townsperson met once: a bronze reward to open, sent to the present box.
					presents = ((JsonArray)Record(data)["presents"]).Count;
					player.Send("OnOpenPictureBook");
					Expect(player, "state: PictureBookState");
					Expect(player, "panel: PictureBookPanel");
					WaitRequest(data, "POST /ajax/capture-achievement/progress");
					WaitRows(player, "items", 1);
					player.Send("row items 0 Select");
					Expect(player, "panel: PictureBookItemWindowPanel");
					player.Send("OnAccept @item");
					WaitRequest(data, "POST /ajax/capture-achievement/reward");
					WaitRecord(data, r => ((JsonArray)r["presents"]).Count == presents + 1 && ((JsonArray)r["pictureBookRewards"]).Count == 1, "the picture book's reward");
					player.Send("OnRequestClose");
					WaitStatus(player, s => s["panel"] == "PictureBookPanel");
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");

					// The city log lists what happened (the record's log) with the attacks on the city.
					player.Send("OnSetUpLog");
					Expect(player, "state: LogState");
					Expect(player, "panel: CityLogPanel");
					WaitRequest(data, "GET /ajax/user-logs/city-log");
					WaitRequest(data, "POST /ajax/attack-plays/log");
					Assert.True(Rows(player, "logs") > 0, "no city log rows");
					player.Send("OnClose");
					Expect(player, "state: InGameState");

					// Rankings: all players, the company's, last week's (empty: every player came this week); the banner
					// shows the rewards of each rank band (stubs/Server/Data/ranking-reward.json).
					player.Send("OnRanking");
					Expect(player, "panel: PlayerRankingPanel");
					Assert.True(Rows(player, "players") > 0, "no ranking rows");
					player.Send("OnTab MyCompany");
					player.Send("OnChangeRanking");
					var clock = Stopwatch.StartNew();
					while (Rows(player, "players") != 0)
					{
						Assert.True(clock.Elapsed < Wait, "last week's ranking lists this week's players");
						Thread.Sleep(500);
					}
					player.Send("OnBanner");
					Expect(player, "panel: RankingRewardPanel");
					WaitRequest(data, "GET /ajax/ranking/reward");
					WaitRows(player, "rewards", 4);
					WaitRows(player, "teamRewards", 2);
					Assert.True(Requests(data).Count(l => l == "POST /ajax/ranking/list") >= 3, "the ranking was not asked for each tab");
					player.Send("RequestClose");
					Expect(player, "state: InGameState");

					// Web pages: each opens its panel and, once it is shown, hands its page to the device's browser.
					var pages = 0;
					foreach (var page in new[] { "OnSetUpNews", "OnSetUpHelp", "OnMail" })
					{
						player.Send(page);
						Expect(player, "state: WebViewState");
						Expect(player, "panel: WebViewPanel");
						WaitLog(data, "Application.OpenURL: https://", ++pages);
						player.Send("OnRequestClose");
						Expect(player, "state: InGameState");
					}

					// Screenshot share: no SNS app on this device; each share button says so.
					player.Send("OnCamera");
					Expect(player, "state: ShareScreenShotState");
					Expect(player, "panel: ShareScreenShotPanel");
					foreach (var sns in new[] { "OnTwitter", "OnFacebook" })
					{
						player.Send(sns);
						Expect(player, "panel: GeneralAlertPanel");
						player.Send("Ok");
						WaitStatus(player, s => s["panel"] == "ShareScreenShotPanel");
					}
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");
					player.Quit();
					Assert.DoesNotContain(player.transcript, x => x.StartsWith("Unhandled"));
				}
				var log = File.ReadAllLines(Path.Combine(data, "Player.log"));
				var thrown = Array.FindIndex(log, l => l.Contains("Exception"));
				Assert.True(thrown < 0, "Player.log:\n" + string.Join("\n", log.Skip(Math.Max(0, thrown - 3)).Take(14)));

				// Back a week later: the week's ranking closed meanwhile, so its result comes first, then last week's
				// ranking. The player, first of last week's one player, gets the first band's two rewards and the
				// company's one.
				var record = Record(data);
				var weekAgo = DateTime.UtcNow.AddDays(-7).ToString("o");
				record["lastLoginAt"] = weekAgo;
				record["createdAt"] = weekAgo;
				// A hunt is on again, as /hunt/create leaves it in the record: the login brings it.
				record["hunt"] = JsonNode.Parse("{\"id\": 1, \"maxCount\": 2, \"count\": 0}");
				File.WriteAllText(RecordFile(data), record.ToJsonString());
				using (var player = new PlayerProcess(data))
				{
					Expect(player, "state: PeriodicPlayerRankingState", CloseLoginBonus);
					Expect(player, "panel: PeriodicPlayerRankingPanel");
					WaitRequest(data, "GET /ajax/ranking/result");
					WaitRows(player, "companyRewards", 1);
					Assert.Equal(2, Rows(player, "individualRewards"));
					Assert.Equal(1, Rows(player, "companyRewards"));
					player.Send("OnOk");
					Expect(player, "state: PlayerRankingState");
					Expect(player, "panel: PlayerRankingPanel");
					player.Send("RequestClose");
					Expect(player, "state: InGameState");

					// During the hunt its helper (mob 90) stands at the headquarters: its balloon asks to call the friends,
					// and the call goes out (Hunt_send).
					TapMob(player, 90, () => player.transcript.Contains("state: HuntHelpMobMessageState"));
					player.Send("OnHuntHelp");
					Expect(player, "alert: HUNT_HELP_MESSAGE");
					WaitRecord(data, r => (bool)r["hunt"]["open"], "the friends called for the hunt");
					Assert.DoesNotContain(Mobs(player), m => m.id == 90);

					// Level 2 sets the city's troubles off (constant.json's happeningTriggerLevelId): at the login the fire
					// the server reserved (login.json) breaks out in the house by the road.
					WaitRecord(data, r => ((JsonArray)r["happenings"]).Any(h => (string)h["buildingHash"] == "building-6"), "the fire in the house");
					Assert.Empty((JsonArray)Record(data)["reservedHappenings"]);
					// Tapped, the house tells of its fire; its shop button opens the shop on the fire station, which is put
					// beside the house and built.
					Select(player, "10 12", "building-6");
					player.Send("OnBadStatusShop");
					Expect(player, "state: ShopState");
					Expect(player, "panel: BuildPanel");
					WaitRows(player, "BuildingList", 8);
					var station = Enumerable.Range(0, Rows(player, "BuildingList")).First(i => Answer(player, "row BuildingList " + i + " name", "row: ").EndsWith("=Fire Station"));
					player.Send("row BuildingList " + station + " OnClick");
					WaitStatus(player, s => s["grid"] == "BuildingPlotter");
					player.Send("tap 9 12");
					Thread.Sleep(500);
					player.Send("press Attept");
					var fireStation = WaitStatus(player, s => s["grid"] == "GridViewer" && s["selected"] != "none")["selected"];
					var built = Stopwatch.StartNew();
					while (!Actions(data, "Building_complete").Any(a => (string)a["hash"] == fireStation))
					{
						Assert.True(built.Elapsed < Wait, "the fire station is not built");
						player.Send("Complete");
						Thread.Sleep(1000);
					}
					// Its skill sends its fire chief to the fire: supported, the fire loses its hit points and is put out,
					// its end is shown and its 300 coins come.
					var coin = int.Parse(Status(player)["coin"]);
					Select(player, "9 12", fireStation);
					player.Send("UseActiveSkill");
					WaitStatus(player, s => s["grid"] == "ActiveSkillViewer");
					player.Send("OnUse");
					Expect(player, "state: StaffInvokeEffectState");
					Expect(player, "state: HappeningCompleteState");
					Expect(player, "panel: HappeningCompletePanel");
					Repeat(player, "back", "state: InGameState");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 300);
					WaitRecord(data, r => ((JsonArray)r["happenings"]).Count == 0, "the fire put out");
					Assert.Contains("Happening_complete", Actions(data));
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		// ---- helpers

		// A new player in the city. The first start's tutorial (another group's job) is marked done in the server's
		// record, as for a player who finished it, and the game started again with the kept token.
		static PlayerProcess StartInCity(string data)
		{
			var player = NewPlayerInCity(data);
			var record = Record(data);
			if (record["scenes"] is JsonArray scenes && scenes.Count > 0)
			{
				player.Quit();
				player.Dispose();
				record["scenes"] = new JsonArray();
				File.WriteAllText(RecordFile(data), record.ToJsonString());
				player = new PlayerProcess(data);
				Expect(player, "state: InGameState", CloseLoginBonus);
			}
			return player;
		}

		// Taps the cell until the building is selected (a townsperson walking over it takes the tap first).
		static void Select(PlayerProcess player, string cell, string hash)
		{
			var clock = Stopwatch.StartNew();
			while (Status(player)["selected"] != hash)
			{
				Assert.True(clock.Elapsed < Wait, "building " + hash + " at " + cell + " not selected:\n" + string.Join("\n", player.transcript));
				player.Send("tap " + cell);
				Thread.Sleep(700);
			}
		}

		// Sends the line every 1.5 s until the console shows the expected one.
		static void Repeat(PlayerProcess player, string line, string expected)
		{
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed < Wait)
			{
				player.Send(line);
				var quiet = Stopwatch.StartNew();
				while (quiet.Elapsed < TimeSpan.FromSeconds(1.5))
				{
					if (player.Next() == expected) return;
				}
			}
			Assert.Fail("no \"" + expected + "\" in:\n" + string.Join("\n", player.transcript));
		}

		// The townspeople the "mobs" line lists: mob id, where it stands, whether it carries a balloon.
		static List<(int id, string x, string y, bool balloon)> Mobs(PlayerProcess player)
		{
			player.Send("mobs");
			string line;
			while ((line = player.Next()) != null && !line.StartsWith("mobs:")) { }
			if (line == null) return new List<(int, string, string, bool)>();
			return line.Substring("mobs:".Length).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(m =>
			{
				var at = m.IndexOf('@');
				var place = m.Substring(at + 1).TrimEnd('!').Split(',');
				return (int.Parse(m.Substring(0, at), CultureInfo.InvariantCulture), place[0], place[1], m.EndsWith("!"));
			}).ToList();
		}

		static bool HasBalloon(PlayerProcess player, int mobId)
		{
			return Mobs(player).Any(m => m.id == mobId && m.balloon);
		}

		// Taps the townsperson where it stands until done. The secretary may stand on the same spot with her mission
		// (the missions' job): when the tap reaches her, her offer is read and closed, and the tap tried again.
		static void TapMob(PlayerProcess player, int mobId, Func<bool> done)
		{
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed < Wait)
			{
				var mob = Mobs(player).FirstOrDefault(m => m.id == mobId);
				if (mob.id != mobId)
				{
					Thread.Sleep(1000);
					continue;
				}
				player.Send("tap " + mob.x + " " + mob.y);
				var quiet = Stopwatch.StartNew();
				while (quiet.Elapsed < TimeSpan.FromSeconds(1.5))
				{
					if (player.Next() != "state: MissionMobMessageState") continue;
					player.Send("tap " + mob.x + " " + mob.y);
					Expect(player, "panel: MissionPanel");
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");
				}
				if (done()) return;
			}
			Assert.Fail("townsperson " + mobId + " not reached in:\n" + string.Join("\n", player.transcript));
		}

		// The count of rows the topmost panel shows in the list (-1: no such list).
		static int Rows(PlayerProcess player, string list)
		{
			player.Send("rows");
			string line;
			while ((line = player.Next()) != null && !line.StartsWith("rows:")) { }
			var rows = line == null ? null : line.Split(' ').FirstOrDefault(x => x.StartsWith(list + "="));
			return rows == null ? -1 : int.Parse(rows.Substring(list.Length + 1));
		}

		static void WaitRows(PlayerProcess player, string list, int count)
		{
			var clock = Stopwatch.StartNew();
			while (Rows(player, list) < count)
			{
				Assert.True(clock.Elapsed < Wait, "no " + count + " rows in " + list + ":\n" + string.Join("\n", player.transcript));
				Thread.Sleep(500);
			}
		}

		static Dictionary<string, string> WaitStatus(PlayerProcess player, Func<Dictionary<string, string>, bool> done)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				var status = Status(player);
				if (done(status)) return status;
				Assert.True(clock.Elapsed < Wait, "status not reached in:\n" + string.Join("\n", player.transcript));
				Thread.Sleep(300);
			}
		}

		// The lines of the server's request log (<data>/Server/requests.log).
		static List<string> Requests(string data)
		{
			var path = Path.Combine(data, "Server", "requests.log");
			return File.Exists(path) ? ReadShared(path).Split('\n').Select(l => l.Trim()).ToList() : new List<string>();
		}

		// Waits until that many lines of the engine's log (<data>/Player.log) begin so.
		static void WaitLog(string data, string start, int count)
		{
			var clock = Stopwatch.StartNew();
			while (ReadShared(Path.Combine(data, "Player.log")).Split('\n').Count(l => l.StartsWith(start)) < count)
			{
				Assert.True(clock.Elapsed < Wait, "no " + count + " lines \"" + start + "\" in Player.log");
				Thread.Sleep(300);
			}
		}

		static void WaitRecord(string data, Func<JsonObject, bool> done, string what)
		{
			var clock = Stopwatch.StartNew();
			while (!done(Record(data)))
			{
				Assert.True(clock.Elapsed < Wait, "the record never had " + what + ": " + Record(data).ToJsonString());
				Thread.Sleep(300);
			}
		}

		// The types of the actions the player posted (the record's log).
		static List<string> Actions(string data)
		{
			return Actions(data, null).Select(action => (string)action["action"]).ToList();
		}

		// The actions of that type the player posted (all with none named).
		static List<JsonNode> Actions(string data, string type)
		{
			var log = Record(data)["log"] as JsonArray ?? new JsonArray();
			return log.Select(entry => entry["data"]?["actions"] as JsonArray).Where(actions => actions != null)
				.SelectMany(actions => actions).Where(action => type == null || (string)action["action"] == type).ToList();
		}
	}
}
