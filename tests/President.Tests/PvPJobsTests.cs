using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static President.Tests.PlayerDriver;

namespace President.Tests
{
	// The PvP jobs through the start (stubs/Player), as a player types them: the
	// deck, matchmaking, a match (a buyout of a rival's building in it) and its results. The server stand-in fills the other side of a match as a game
	// server would (stubs/Server/MatchEndpoints.cs): the opponent is the most recently seen other player, or a rival
	// made from the data files; its tournament's match lasts 35 s. Decks hold the buildings with a "stockCost"
	// (building.json) up to the capacity /user-matchings/stock-capacity answers.
	public class PvPJobsTests
	{
		static readonly TimeSpan Wait = TimeSpan.FromSeconds(40);

		[Fact]
		public void ADeckIsBuiltTakenIntoAMatchAndKeptAfterTheResults()
		{
			var data = NewDataFolder();
			try
			{
				using (var created = NewPlayerInCity(data)) created.Quit();
				// The first start's tutorial (another job) counts as done: a tap in the match selects a building.
				var record = Record(data);
				record["scenes"] = new JsonArray();
				File.WriteAllText(RecordFile(data), record.ToJsonString());
				using (var player = new PlayerProcess(data))
				{
					Expect(player, "state: InGameState", CloseLoginBonus);
					// The deck: two buildings of the city set into it from the tournament list's deck button.
					player.Send("OnBattle");
					Expect(player, "state: MatchingState");
					Expect(player, "panel: BattlePanel");
					WaitList(player, data, 1);
					player.Send("OnDeckEdit");
					Expect(player, "state: DeckState");
					Expect(player, "panel: DeckPanel");
					WaitRows(player, "buildings=3");
					player.Send("row buildings 0 OnSetDeck");
					player.Send("row buildings 1 OnSetDeck");
					player.Send("OnAccept");
					Expect(player, "state: MatchingState");
					WaitList(player, data, 2);

					// Matchmaking: the tournament, the deck chosen, the entry; the match starts in the multiplayer area.
					player.Send("row tournaments 0 OnPlay");
					Expect(player, "panel: DeckSelectPanel");
					WaitRows(player, "buildings=3");
					player.Send("OnClose");
					Expect(player, "state: MultiLoginState");
					Expect(player, "state: PvPStartState");
					// The start's effect, as the login names its instructions: the sides' buildings appear in turn, then
					// a countdown of four 1 s steps.
					var start = Stopwatch.StartNew();
					var beforePanel = Status(player);
					Expect(player, "state: InGameState");
					Assert.True(start.Elapsed.TotalSeconds >= 4, "the start's effect lasted " + start.Elapsed);
					WaitLog(data, "deck of user \\d+ for tournament 1: 2 buildings", 1);
					WaitLog(data, "POST /ajax/user-multi-areas/show", 1);

					// The start's instructions (src/Resources/PvPStart.json) invoke the rival's change-owner panel of the
					// login's event panels: a building of the player becomes the rival's. The action goes to the match's
					// room, which relays it to the other side; once its effect is over the player has one building less.
					WaitLog(data, "room multi:\\d+: EventPanel_buildingChangeOwner from user \\d+", 1);
					WaitStatus(player, s => s["grid"] == "GridViewer");
					Assert.Equal(int.Parse(beforePanel["buildings"]) - 1, int.Parse(Status(player)["buildings"]));

					// A buyout: the rival's shop (its building-7, beside the player's city) is selected and bought from the
					// info window's buyout button (ShowNpcPurchase) for 400 coins; once its 2 s are over, the complete
					// button of the bar over the shop hands it to the player.
					var before = Status(player);
					var clock = Stopwatch.StartNew();
					while (Status(player)["selected"] != "rival-building-7")
					{
						Assert.True(clock.Elapsed < Wait, "the rival's shop not selected in:\n" + string.Join("\n", player.transcript));
						player.Send("tap 40 14");
						Thread.Sleep(500);
					}
					player.Send("ShowNpcPurchase");
					player.Send("OnYes");
					WaitLog(data, "Buyout_create from user", 1);
					System.Collections.Generic.Dictionary<string, string> after;
					while ((after = Status(player))["buildings"] == before["buildings"])
					{
						Assert.True(clock.Elapsed < Wait, "no buyout completed in:\n" + string.Join("\n", player.transcript));
						player.Send("press CompleteButton");
						Thread.Sleep(500);
					}
					Assert.Equal(int.Parse(before["buildings"]) + 1, int.Parse(after["buildings"]));
					Assert.Equal(int.Parse(before["coin"]) - 400, int.Parse(after["coin"]));
					WaitLog(data, "Buyout_complete from user", 1);
					if (!player.transcript.Contains("alert: BUYOUT_SUCCESS_LOG")) Expect(player, "alert: BUYOUT_SUCCESS_LOG");
					// The buyout window is closed: its buttons buy nothing more.
					player.Send("OnYes");

					// A house (the shop's second row) finished in the match starts the event panels' roulette.
					player.Send("OnShop");
					Expect(player, "panel: BuildPanel");
					WaitRows(player, "BuildingList=8");
					player.Send("row BuildingList 1 OnSelect");
					WaitStatus(player, s => s["grid"] == "BuildingPlotter");
					player.Send("tap 22 12");
					Thread.Sleep(500);
					player.Send("press Attept");
					WaitLog(data, "Building_create from user", 1);
					player.Send("tap 22 12");
					clock.Restart();
					while (!Regex.IsMatch(ServerLog(data), "EventPanel_start from user"))
					{
						Assert.True(clock.Elapsed < Wait, "no roulette in:\n" + string.Join("\n", player.transcript));
						player.Send("Complete");
						Thread.Sleep(1000);
					}

					// The match ends: the results are asked for and shown, the reward of the player's rank
					// (Data/match-reward.json) on the podium until a tap, and the player goes home.
					Expect(player, "state: ResultState");
					Expect(player, "panel: PvPResultPodiumPanel");
					WaitRows(player, "rewards=1");
					clock.Restart();
					for (string line = null; line != "panel: PvPResultRankingPanel"; line = player.Next())
					{
						Assert.True(clock.Elapsed < Wait, "the podium stays in:\n" + string.Join("\n", player.transcript));
						if (line == null) player.Send("tap 0 0");
					}
					WaitLog(data, "POST /ajax/user-multi-areas/reward", 1);
					WaitLog(data, "match \\d+: 1\\. .+ 2\\. Rival", 1);
					// The final cities looked at, then the ranking again.
					player.Send("OnInfo");
					WaitStatus(player, s => s["panel"] == "none");
					player.Send("OnFinishResult");
					Expect(player, "panel: PvPResultRankingPanel");
					player.Send("OnOk");
					Expect(player, "state: ReLoginState");
					Expect(player, "state: InGameState", CloseLoginBonus);

					// The deck is kept: the next entry takes it into the match without the empty deck's alert.
					player.Send("OnBattle");
					Expect(player, "panel: BattlePanel");
					WaitList(player, data, 3);
					player.Send("row tournaments 0 OnPlay");
					Expect(player, "panel: DeckSelectPanel");
					WaitRows(player, "buildings=3");
					player.Send("OnClose");
					Expect(player, "state: MultiLoginState");
					Assert.DoesNotContain("panel: GeneralAlertPanel", player.transcript);
					WaitLog(data, "deck of user \\d+ for tournament 1: 2 buildings", 2);
					player.Quit();
					Assert.DoesNotContain(player.transcript, x => x.StartsWith("Unhandled"));
				}
				Assert.Single(ServerLog(data).Split('\n'), l => l.Contains("Buyout_create from user"));
				// A state left (the tournament list for the deck) updates no more.
				Assert.DoesNotContain(File.ReadAllLines(Path.Combine(data, "Player.log")), l => l.Contains("MatchingState.Update"));
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		// Betting on a match: the casino (a building of building.json with the CASINO_BET_PVP skill, the shop's last
		// row, 300 coins) is bought and placed, then opens from its info (OnCasino), the server lists the matches going
		// on (a match of two rivals when there is none), the player watches it, stakes 100 coins on a side, and goes
		// home when it ends.
		[Fact]
		public void APlayerBetsOnAMatchFromTheCasino()
		{
			var data = NewDataFolder();
			try
			{
				var player = NewPlayerInCity(data);
				try
				{
					player.Quit();
					player.Dispose();
					var record = Record(data);
					// The first start's tutorial (another job) counts as done; at level 2 the city has its troubles and
					// the shop sells the fire station, whose skill has a staff member.
					record["scenes"] = new JsonArray();
					record["levelId"] = 2;
					File.WriteAllText(RecordFile(data), record.ToJsonString());
					player = new PlayerProcess(data);
					Expect(player, "state: InGameState", CloseLoginBonus);
					var coin = int.Parse(Status(player)["coin"]);

					player.Send("OnShop");
					Expect(player, "panel: BuildPanel");
					WaitRows(player, "BuildingList=8");
					player.Send("row BuildingList 6 OnSelect");
					WaitStatus(player, s => s["grid"] == "BuildingPlotter");
					player.Send("tap 22 12");
					Thread.Sleep(500);
					player.Send("press Attept");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin - 300 && s["selected"] != "none");
					// The login broke out the fire the server reserved: the record holds it.
					var clock = Stopwatch.StartNew();
					while (((JsonArray)Record(data)["happenings"]).Count == 0)
					{
						Assert.True(clock.Elapsed < Wait, "no fire in the record");
						Thread.Sleep(500);
					}
					player.Send("OnCasino");
					Expect(player, "state: BetMultiSelectState");
					WaitLog(data, "POST /ajax/user-multi-areas/bet-list", 1);
					Expect(player, "state: BetMultiLoginState");
					WaitLog(data, "POST /ajax/user-multi-areas/show-bet", 1);
					Expect(player, "state: BetMultiState");
					// The bet's user is its viewer.
					Assert.Equal("-1", Status(player)["user"]);
					// "The bet match starts" (the game's own alert).
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");

					// The bet's chips come up when the first half of the match has played: 100 coins on the first side.
					clock.Restart();
					while (ServerLog(data).IndexOf("POST /ajax/user-multi-areas/bet\n", StringComparison.Ordinal) < 0)
					{
						Assert.True(clock.Elapsed < Wait, "no bet in:\n" + string.Join("\n", player.transcript));
						player.Send("bet.OnPlus");
						player.Send("bet.Bet");
						Thread.Sleep(1000);
					}
					WaitLog(data, "bet of user \\d+ in match \\d+: 100 coins on team 90000[12]", 1);

					// "It is over": the player goes home, the stake gone from the coins (the login reads the record, which
					// keeps no posted action: the casino's price is not on it); the login takes the record's fire with it.
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");
					Expect(player, "state: ReLoginState");
					Expect(player, "state: InGameState");
					Assert.Equal(coin - 100, int.Parse(Status(player)["coin"]));
					player.Quit();
					Assert.DoesNotContain(player.transcript, x => x.StartsWith("Unhandled"));
					// Neither way reads the company of the bet's viewer, who has none.
					Assert.DoesNotContain(File.ReadAllLines(Path.Combine(data, "Player.log")), l => l.Contains("UserModel.get_company"));
				}
				finally
				{
					player.Dispose();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		static void WaitStatus(PlayerProcess player, Func<System.Collections.Generic.Dictionary<string, string>, bool> done)
		{
			var clock = Stopwatch.StartNew();
			while (!done(Status(player)))
			{
				Assert.True(clock.Elapsed < Wait, "status not reached in:\n" + string.Join("\n", player.transcript));
				Thread.Sleep(500);
			}
		}

		// The replay of an attack on the player's city, from its city log. The attacker's city is attacked by a second
		// player on the same server: a new player made on its own server, its record moved to this one as user 2
		// "Friend" (followed), its device joining this server. The friend opens the game while the attack goes on,
		// which ends it; its next login shows the attack in the attack log, and it replays the attack from the city
		// log's attack row.
		[Fact]
		public void AnAttackOnAFriendsCityIsReplayedFromTheFriendsCityLog()
		{
			var data = NewDataFolder();
			var home = NewDataFolder();
			try
			{
				System.Threading.Tasks.Parallel.ForEach(new[] { data, home }, d =>
				{
					using (var created = NewPlayerInCity(d)) created.Quit();
				});
				var record = Record(data);
				record["scenes"] = new JsonArray();
				record["follows"] = new JsonArray { 2 };
				// An attack on the player's city a week ago, kept by the record as attack 7.
				record["attacked"] = JsonNode.Parse("[{\"id\": 7, \"attackerId\": 2, \"time\": \"" + DateTime.UtcNow.AddDays(-7).ToString("o") + "\", \"actions\": []}]");
				File.WriteAllText(RecordFile(data), record.ToJsonString());
				var friend = PlayerDriver.Record(home);
				friend["userId"] = 2;
				friend["name"] = "Friend";
				friend["scenes"] = new JsonArray();
				File.WriteAllText(Path.Combine(data, "Server", "records", Path.GetFileName(PlayerDriver.RecordFile(home))), friend.ToJsonString());
				File.WriteAllText(Path.Combine(home, "Server", "join.txt"), data);
				using (var player = new PlayerProcess(data))
				{
					Expect(player, "state: InGameState", CloseLoginBonus);

					// The attack on the friend's city: an attacker put down by its head office.
					player.Send("OnFriend");
					Expect(player, "panel: FriendPanel2");
					WaitRows(player, "follows=1");
					player.Send("row follows 0 OnAttack");
					Expect(player, "state: ConfirmGoToRivalCityState");
					player.Send("OnOk");
					Expect(player, "state: VisitFriendConnectionState");
					Expect(player, "state: InGameState");
					WaitLog(data, "POST /ajax/users/show-rival-city", 1);
					WaitRows(player, "attackers=1");
					player.Send("row attackers 0 OnSelect");
					var clock = Stopwatch.StartNew();
					while (!Regex.IsMatch(ServerLog(data), "room attack:\\d+: Attacker_put"))
					{
						Assert.True(clock.Elapsed < Wait, "no attacker put in:\n" + string.Join("\n", player.transcript));
						player.Send("tap 13 13");
						Thread.Sleep(1000);
					}

					// The friend opens the game: the attacker is told (Attacker_ownerLogin), and the attack ends.
					using (var owner = new PlayerProcess(home))
					{
						Expect(owner, "state: InGameState", CloseLoginBonus);
						Expect(player, "state: AtackOwnerLoginState");
						Expect(player, "state: AttackResultState");
						WaitLog(data, "POST /ajax/attack-plays/finish", 1);
						player.Send("OnOk");
						Expect(player, "state: InGameState", CloseLoginBonus);
						owner.Quit();
					}
					var attacks = (JsonArray)JsonNode.Parse(PlayerDriver.ReadShared(FriendFile(data)))["attacked"];
					Assert.Single(attacks);
					Assert.Equal(1, (int)attacks[0]["attackerId"]);
					// The server started with the records: its attacks number on from theirs.
					Assert.Equal(8, (int)attacks[0]["id"]);
					// Each action keeps the time it was done at (seconds since 1970).
					var times = attacks[0]["actions"].AsArray().Select(a => (long)a["time"]).ToList();
					Assert.All(times, t => Assert.True(t > 0, "an action at " + t));

					// The friend's next login: the attack log lists the attack; its replay plays the attacker's actions
					// in the city over half their span, then the city again, whose login lists nothing new.
					using (var owner = new PlayerProcess(home))
					{
						Expect(owner, "state: InGameState", CloseLoginBonus);
						Expect(owner, "state: AttackLogState");
						Expect(owner, "panel: AttackLogPanel");
						WaitRows(owner, "logList=1");
						owner.Send("OnOk");
						Expect(owner, "state: InGameState");
						owner.Send("OnSetUpLog");
						Expect(owner, "state: LogState");
						Expect(owner, "panel: CityLogPanel");
						WaitLog(data, "POST /ajax/attack-plays/log", 2);
						WaitRows(owner, "logs=1");
						owner.Send("row logs 0 OnReplayButton");
						Expect(owner, "state: ReplayLoginState");
						WaitLog(data, "POST /ajax/user-multi-areas/show-replay", 1);
						Expect(owner, "state: ReplayState");
						var replay = Stopwatch.StartNew();
						Expect(owner, "state: ReLoginState");
						Assert.True(replay.Elapsed.TotalSeconds >= (times.Last() - times.First()) / 2.0 - 0.5, "the replay lasted " + replay.Elapsed);
						Expect(owner, "state: InGameState");
						owner.Quit();
						Assert.Single(owner.transcript, "state: AttackLogState");
						Assert.DoesNotContain(owner.transcript, x => x.StartsWith("Unhandled"));
					}
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
				DeleteDataFolder(home);
			}
		}

		// The friend's record on the player's server (user 2), null when there is none.
		static string FriendFile(string data)
		{
			return Directory.GetFiles(Path.Combine(data, "Server", "records"), "*.json").SingleOrDefault(f => (int)JsonNode.Parse(PlayerDriver.ReadShared(f))["userId"] == 2);
		}

		// The new player's record (the friend's has its own token).
		static string RecordFile(string data)
		{
			return Directory.GetFiles(Path.Combine(data, "Server", "records"), "*.json").Single(f => f != FriendFile(data));
		}

		static JsonObject Record(string data)
		{
			return (JsonObject)JsonNode.Parse(File.ReadAllText(RecordFile(data)));
		}

		// The battle panel's tournament list, asked for the n-th time, shown (the panel keeps the rows of the last
		// list until the new one comes).
		static void WaitList(PlayerProcess player, string data, int n)
		{
			WaitLog(data, "GET /ajax/tournaments/index", n);
			// The answer is read in the client's next frames.
			Thread.Sleep(1000);
			WaitRows(player, "tournaments=1");
		}

		// Waits until the topmost panel shows the rows ("rows": each list and its count).
		static void WaitRows(PlayerProcess player, string rows)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				player.Send("rows");
				string line;
				while ((line = player.Next()) != null)
				{
					if (line.StartsWith("rows:") && line.Split(' ').Contains(rows)) return;
				}
				Assert.True(clock.Elapsed < Wait, "no rows " + rows + " in:\n" + string.Join("\n", player.transcript));
			}
		}

		// The server's request and action log (<data>/Server/requests.log).
		static string ServerLog(string data)
		{
			var path = Path.Combine(data, "Server", "requests.log");
			if (!File.Exists(path)) return "";
			using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (var reader = new StreamReader(stream))
			{
				return reader.ReadToEnd();
			}
		}

		// Waits until the server's log has that many lines matching the pattern.
		static void WaitLog(string data, string pattern, int count)
		{
			var clock = Stopwatch.StartNew();
			while (ServerLog(data).Split('\n').Count(l => Regex.IsMatch(l, pattern)) < count)
			{
				Assert.True(clock.Elapsed < Wait, count + " \"" + pattern + "\" not in the server's log:\n" + ServerLog(data));
				Thread.Sleep(300);
			}
		}
	}
}
