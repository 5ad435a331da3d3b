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
	// The progression jobs through the start (stubs/Player), as a player types them: the first
	// start's tutorial, the missions (list, accept, claim) and the mission a townsperson brings, the city level, the
	// present box, the rankings and their rewards, the city log, the web pages, the picture book and the screenshot
	// share. The missions, the townspeople and the levels are rows of stubs/Server/Data/defs (mission.json,
	// mob-master.json, level.json); the tutorial is src/Resources/StartTutorial.json, scene 2 of scene.json, which
	// a new player's record holds as not yet run (login.json "scenes").
	public class MissionJobsTests
	{
		static readonly TimeSpan Wait = TimeSpan.FromSeconds(40);

		[Fact]
		public void TutorialThenMissionsAndTheSecretarysMission()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = NewPlayerInCity(data))
				{
					// The first start's tutorial: greeting, name, a building bought from the shop, goodbye.
					FinishStartTutorial(player, "Mayor Tester");
					WaitRecord(data, r => ((JsonArray)r["scenes"]).Count == 0, "the tutorial's scene done");
					Assert.Equal("Mayor Tester", (string)Record(data)["name"]);
					Assert.Contains("Scene_complete", Actions(data));

					// Missions: "Top of the city" (row 1) is accepted, cleared by a look at the ranking, and claimed.
					player.Send("OnMission");
					Expect(player, "panel: MissionPanel");
					player.Send("row missions 1 OnSelect");
					WaitRecord(data, r => Mission(r, 2) is JsonObject m && (bool)m["started"], "mission 2 accepted");
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");
					player.Send("OnRanking");
					Expect(player, "panel: PlayerRankingPanel");
					player.Send("RequestClose");
					Expect(player, "state: InGameState");
					var coin = int.Parse(Status(player)["coin"]);
					player.Send("OnMission");
					Expect(player, "panel: MissionPanel");
					player.Send("row missions 1 OnClear");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 100);
					WaitRecord(data, r => Mission(r, 2) is JsonObject m && (bool)m["finished"], "mission 2 finished");
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");

					// The secretary walks in with her mission's balloon: tapped she speaks, read she offers the mission.
					TapMob(player, 22);
					Expect(player, "state: MissionMobMessageState");
					TapMob(player, 22);
					Expect(player, "state: MissionAcceptState");
					Expect(player, "panel: MissionPanel");
					player.Send("OnSelectMission");
					WaitRecord(data, r => Mission(r, 3) is JsonObject m && (bool)m["started"], "mission 3 accepted");
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");

					// Cleared (the city has coins), she comes back; read, her thanks finish the mission and pay out.
					coin = int.Parse(Status(player)["coin"]);
					TapMob(player, 22);
					Expect(player, "state: MissionMobMessageState");
					TapMob(player, 22);
					Expect(player, "state: MissionAcceptState");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 50);
					WaitRecord(data, r => Mission(r, 3) is JsonObject m && (bool)m["finished"], "mission 3 finished");
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");
					player.Quit();
					Assert.DoesNotContain(player.transcript, x => x.StartsWith("Unhandled"));
				}

				// A second start does not run the tutorial again; the claimed missions are no longer offered.
				using (var player = new PlayerProcess(data))
				{
					Expect(player, "state: InGameState", CloseLoginBonus);
					player.Send("OnMission");
					Expect(player, "panel: MissionPanel");
					Assert.Equal(1, Rows(player, "missions"));
					player.Quit();
					Assert.DoesNotContain("state: StartTutorialState", player.transcript);
				}
				Assert.DoesNotContain("Exception", File.ReadAllText(Path.Combine(data, "Player.log")));
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		// ---- helpers

		// Takes a new player through the first start's tutorial (src/Resources/StartTutorial.json): each line of the
		// instructor is read with a tap, the name typed, and a house bought and placed from the shop.
		public static void FinishStartTutorial(PlayerProcess player, string name)
		{
			Expect(player, "state: StartTutorialState");
			Expect(player, "talk: START_TUTORIAL_GREETING");
			TapUntil(player, "panel: InputNamePanel");
			player.Send("OnInput " + name);
			player.Send("OnOk");
			Expect(player, "talk: START_TUTORIAL_NAME");
			TapUntil(player, "talk: START_TUTORIAL_BUILD");
			TapUntil(player, null);
			player.Send("OnShop");
			Expect(player, "panel: BuildPanel");
			WaitRows(player, "BuildingList", 2);
			player.Send("row BuildingList 1 OnClick");
			WaitStatus(player, s => s["grid"] == "BuildingPlotter");
			player.Send("press Attept");
			Expect(player, "talk: START_TUTORIAL_END");
			TapUntil(player, null);
		}

		// Reads the instructor's line with a tap. A tap while the line is still being typed only shows it whole, so
		// the tap is repeated until the next line comes; with none named, it is tapped twice (the line is then read).
		static void TapUntil(PlayerProcess player, string next)
		{
			var clock = Stopwatch.StartNew();
			var taps = 0;
			while (clock.Elapsed < Wait)
			{
				player.Send("tap 0 0");
				taps++;
				var quiet = Stopwatch.StartNew();
				while (quiet.Elapsed < TimeSpan.FromSeconds(2))
				{
					var line = player.Next();
					if (line != null && line == next) return;
				}
				if (next == null && taps == 2) return;
			}
			Assert.Fail("no \"" + next + "\" in:\n" + string.Join("\n", player.transcript));
		}

		// Taps the townsperson of that mob id where it stands (the "mobs" line gives its place), once it is there.
		static void TapMob(PlayerProcess player, int mobId)
		{
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed < Wait)
			{
				player.Send("mobs");
				string line;
				while ((line = player.Next()) != null && !line.StartsWith("mobs:")) { }
				var mob = line == null ? null : line.Substring("mobs:".Length).Split(' ', StringSplitOptions.RemoveEmptyEntries)
					.FirstOrDefault(x => x.StartsWith(mobId + "@"));
				if (mob != null)
				{
					var place = mob.Substring(mob.IndexOf('@') + 1).TrimEnd('!').Split(',');
					player.Send("tap " + place[0] + " " + place[1]);
					return;
				}
				Thread.Sleep(1000);
			}
			Assert.Fail("no townsperson " + mobId + " in:\n" + string.Join("\n", player.transcript));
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

		// Waits until the topmost panel shows at least that many rows in the list.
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
			Dictionary<string, string> status;
			while (!done(status = Status(player)))
			{
				Assert.True(clock.Elapsed < Wait, "status never came: " + string.Join(" ", status.Select(x => x.Key + "=" + x.Value)));
				Thread.Sleep(500);
			}
			return status;
		}

		static void WaitRecord(string data, Func<JsonObject, bool> done, string what)
		{
			var clock = Stopwatch.StartNew();
			while (!done(Record(data)))
			{
				Assert.True(clock.Elapsed < Wait, "the record never had " + what + ": " + Record(data).ToJsonString());
				Thread.Sleep(500);
			}
		}

		static JsonNode Mission(JsonObject record, int missionId)
		{
			return ((JsonArray)record["missions"]).FirstOrDefault(m => (int)m["missionId"] == missionId);
		}

		// The types of the actions the player posted (the record's log), the parts of combined ones too.
		static List<string> Actions(string data)
		{
			var result = new List<string>();
			void Add(JsonArray actions)
			{
				foreach (var action in actions.OfType<JsonObject>())
				{
					result.Add((string)action["action"]);
					if (action["actions"] is JsonArray inner) Add(inner);
				}
			}
			foreach (var entry in (Record(data)["log"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
			{
				if (entry["data"] is JsonObject posted && posted["actions"] is JsonArray actions) Add(actions);
			}
			return result;
		}
	}
}
