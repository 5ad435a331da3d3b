using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;
using static President.Tests.PlayerDriver;

namespace President.Tests
{
	// The social jobs through the start (stubs/Player), as a player types them: the
	// friend list, the search by invite code, follow and unfollow, a visit to a friend's city with a like and a chat
	// message, the friend's townspeople from the polling (a challenge, an invitation to visit), block; an attack on a
	// rival city with its result; the owner greeting a visitor. The other player is a
	// second record on the same server (the server's data holding another city): a copy of the new player's record
	// under user id 2, "Friend"; for the greeting, a second player running against the first one's server.
	public class SocialJobsTests
	{
		const string FriendToken = "abababababababababababababababababababababababab";

		[Fact]
		public void AFriendIsFoundFollowedVisitedLikedAndBlocked()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					// The friend list, and the search by the friend's invite code (ten digits).
					player.Send("OnFriend");
					Expect(player, "state: FriendSelectState");
					Expect(player, "panel: FriendPanel2");
					// A code of nobody: the server's warning shows.
					player.Send("OnInviteCode");
					Expect(player, "panel: InputInviteCodePanel");
					player.Send("OnKeyboard");
					player.Send("type 1000000099");
					Thread.Sleep(300);
					player.Send("OnSearch");
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");
					var alert = Stopwatch.StartNew();
					while (Status(player)["panel"] != "FriendPanel2")
					{
						Assert.True(alert.Elapsed < Wait, "the alert stays:\n" + string.Join("\n", player.transcript));
						Thread.Sleep(300);
					}
					player.Send("OnInviteCode");
					Expect(player, "panel: InputInviteCodePanel");
					player.Send("OnKeyboard");
					player.Send("type 1000000002");
					Thread.Sleep(300);
					player.Send("OnSearch");
					WaitRows(player, "searchResults=1");
					WaitRequest(data, "POST /ajax/user-friends/search");

					// Follow from the search result: the server's record follows the friend, the list shows it.
					player.Send("row searchResults 0 OnFollow");
					WaitRows(player, "follows=1");
					Assert.Equal(new[] { 2 }, Follows(data));

					// A visit to the friend's city, a like, then unfollow and follow again from the city's HUD.
					player.Send("row follows 0 OnVisit");
					Expect(player, "state: VisitFriendConnectionState");
					Expect(player, "state: ShowLoginState");
					Expect(player, "state: InGameState");
					WaitRequest(data, "POST /ajax/users/show-friend");
					player.Send("OnGood");
					WaitRequest(data, "POST /ajax/users/good");
					// Chat: the input button opens the keyboard; the message goes to the friend's room and into the log.
					player.Send("press ChatInputButton");
					player.Send("type Hello friend");
					WaitRows(player, "messages=1");
					WaitAction(data, "Social_sendMessage");
					player.Send("OnUnfollow");
					Expect(player, "state: FollowingState");
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");
					Expect(player, "state: InGameState");
					Assert.Empty(Follows(data));
					player.Send("OnFollow");
					Expect(player, "state: FollowingState");
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");
					Expect(player, "state: InGameState");
					Assert.Equal(new[] { 2 }, Follows(data));

					// Home again, through the confirmation and a new login.
					player.Send("OnHome");
					Expect(player, "state: ConfirmReturnToSingleState");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					Expect(player, "state: ReLoginState");
					Expect(player, "state: InGameState", CloseLoginBonus);
					// The next poll brings the followed friend's open mission: its townsperson comes to the city.
					player.Send("idle 31");
					WaitMob(player, 22);
					// The friend's challenge comes with the next poll (mission 5's townsperson): its balloon offers the
					// match, which opens the matchmaking on the challenge's tournament, at the choice of its deck.
					player.Send("idle 31");
					TapMob(player, 24, "state: TravelMobMessageState");
					player.Send("OnChallenge");
					Expect(player, "state: MatchingState");
					Expect(player, "panel: DeckSelectPanel");
					player.Send("OnRequestBack");
					Expect(player, "state: InGameState");
					// Then the friend's invitation (mission 4's townsperson): its balloon offers the visit to the friend.
					player.Send("idle 31");
					TapMob(player, 23, "state: TravelMobMessageState");
					var visits = Requests(data).Count(l => l == "POST /ajax/users/show-friend");
					player.Send("OnTravel");
					Expect(player, "state: VisitFriendConnectionState");
					Expect(player, "state: ShowLoginState");
					Expect(player, "state: InGameState");
					Assert.Equal(visits + 1, Requests(data).Count(l => l == "POST /ajax/users/show-friend"));
					player.Send("OnHome");
					Expect(player, "state: ConfirmReturnToSingleState");
					player.Send("Ok");
					Expect(player, "state: InGameState", CloseLoginBonus);

					// Block the friend from the list: asked first, then gone from the follows.
					player.Send("OnFriend");
					Expect(player, "panel: FriendPanel2");
					WaitRows(player, "follows=1");
					player.Send("row follows 0 OnRequestBlock");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					WaitRows(player, "follows=0");
					Assert.Equal(new[] { 2 }, Record(data)["blocks"].AsArray().Select(x => (int)x).ToArray());
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		[Fact]
		public void ARivalCityIsAttackedAndTheResultShown()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					// The rival (no user chosen: the server picks one), after the confirmation.
					player.Send("OnGoToRivalCity");
					Expect(player, "state: ConfirmGoToRivalCityState");
					Expect(player, "panel: ConfirmGoToRivalCityPanel");
					player.Send("OnOk");
					Expect(player, "state: VisitFriendConnectionState");
					Expect(player, "state: InGameState");
					WaitRequest(data, "POST /ajax/attack-plays/entry");
					WaitRequest(data, "POST /ajax/users/show-rival-city");

					// Three attackers chosen from the HUD's list and put down: by the rival's head office, on it, and far
					// from every building (it walks its path first).
					WaitRows(player, "attackers=1");
					var clock = Stopwatch.StartNew();
					foreach (var cell in new[] { "13 13", "4 4", "14 14" })
					{
						var put = Actions(data).Count(a => a == "Attacker_put");
						while (Actions(data).Count(a => a == "Attacker_put") == put)
						{
							// A tap the city takes as the start of a scroll puts nobody down: tapped again.
							Assert.True(clock.Elapsed < Wait, "no action Attacker_put in the record's log:\n" + string.Join("\n", player.transcript));
							player.Send("row attackers 0 OnSelect");
							player.Send("tap " + cell);
							Thread.Sleep(1000);
						}
					}

					// The attack's time runs out (the stand-in's is short): the result, then home.
					Expect(player, "state: AttackResultState");
					Expect(player, "panel: AttackResultPanel");
					WaitRequest(data, "POST /ajax/attack-plays/finish");
					Assert.Contains("Attacker_attack", Actions(data));
					// The far one strikes once it has walked to its target, seconds after it was put.
					var posted = Record(data)["log"].AsArray().SelectMany(entry => entry["data"]?["actions"] as JsonArray ?? new JsonArray()).ToList();
					var far = posted.First(a => (string)a["action"] == "Attacker_put" && Math.Round((double)a["x"]) == 4);
					var strike = posted.First(a => (string)a["action"] == "Attacker_attack" && (string)a["hash"] == (string)far["hash"]);
					Assert.True((long)strike["time"] >= (long)far["time"] + 3, "the far attacker struck before it walked there");
					player.Send("OnOk");
					Expect(player, "state: ReLoginState");
					Expect(player, "state: InGameState", CloseLoginBonus);
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		// Two players on one server: the guest (its record moved to the host's server, where the host's run serves it,
		// stubs/Player's <data>/Server/join.txt) finds the host by invite code and visits; the host's polling sees the
		// visitor, greets (joins its own city's room) and chats, and the guest reads the message.
		[Fact]
		public void TheOwnerGreetsAVisitorAndChatsWithIt()
		{
			var home = NewDataFolder();
			var guest = NewDataFolder();
			try
			{
				// Two new players, each made on its own server first, then both past the first start's tutorial.
				System.Threading.Tasks.Parallel.ForEach(new[] { home, guest }, data =>
				{
					using (var player = NewPlayerInCity(data)) player.Quit();
				});
				var record = Record(home);
				record["scenes"] = new JsonArray();
				File.WriteAllText(RecordFile(home), record.ToJsonString());
				var guestRecord = Record(guest);
				guestRecord["scenes"] = new JsonArray();
				guestRecord["userId"] = 2;
				guestRecord["name"] = "Guest";
				File.WriteAllText(Path.Combine(home, "Server", "records", (string)guestRecord["token"] + ".json"), guestRecord.ToJsonString());
				File.WriteAllText(Path.Combine(guest, "Server", "join.txt"), home);

				using (var host = new PlayerProcess(home))
				{
					Expect(host, "state: InGameState", CloseLoginBonus);
					using (var visitor = new PlayerProcess(guest))
					{
						Expect(visitor, "state: InGameState", CloseLoginBonus);
						visitor.Send("OnFriend");
						Expect(visitor, "panel: FriendPanel2");
						visitor.Send("OnInviteCode");
						Expect(visitor, "panel: InputInviteCodePanel");
						visitor.Send("OnKeyboard");
						visitor.Send("type 1000000001");
						Thread.Sleep(300);
						visitor.Send("OnSearch");
						WaitRows(visitor, "searchResults=1");
						visitor.Send("row searchResults 0 OnVisit");
						Expect(visitor, "state: ShowLoginState");
						Expect(visitor, "state: InGameState");
						// The visitor speaks first, mostly before the host greets: the greeting brings what was said.
						visitor.Send("press ChatInputButton");
						visitor.Send("type Hello");
						WaitRows(visitor, "messages=1");

						// The host's next poll tells of the visitor: it joins its city's room to greet, and says hello.
						Expect(host, "state: GreetFriendConnectionState");
						Expect(host, "state: InGameState");
						WaitRows(host, "messages=1");
						host.Send("press ChatInputButton");
						host.Send("type Welcome");
						WaitAction(home, "Social_sendMessage");
						WaitRows(visitor, "messages=2");
						// The visitor sees who wrote each message: the host too.
						var names = new[] { 0, 1 }.Select(i => Answer(visitor, "row messages " + i + " name", "row: messages " + i + " name=")).ToList();
						Assert.Contains((string)record["name"], names);
						Assert.Contains("Guest", names);
						// And the visitor's answer after the greeting.
						visitor.Send("press ChatInputButton");
						visitor.Send("type Thanks");
						WaitRows(host, "messages=3");
						visitor.Quit();
					}
					host.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(home);
				DeleteDataFolder(guest);
			}
		}

		static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

		// A new player in the city, past the first start's tutorial (another job), with a second player on the
		// server: the record marks the scene done, the friend's record is written beside it, and the city is
		// entered again with the kept token.
		static PlayerProcess StartInCity(string data)
		{
			var player = NewPlayerInCity(data);
			player.Quit();
			player.Dispose();
			var record = Record(data);
			record["scenes"] = new JsonArray();
			// Mission 3's townsperson (mob 22) comes only for the friend's mission, open on the friend's record.
			record["missions"] = JsonNode.Parse("[{\"missionId\": 3, \"started\": true, \"finished\": true}]");
			File.WriteAllText(RecordFile(data), record.ToJsonString());
			var friend = (JsonObject)record.DeepClone();
			friend["token"] = FriendToken;
			friend["userId"] = 2;
			friend["name"] = "Friend";
			friend["log"] = new JsonArray();
			// The friend's open missions with a townsperson: the secretary's, a challenge and an invitation to visit.
			friend["missions"] = JsonNode.Parse("[{\"missionId\": 3, \"started\": true, \"finished\": false}, {\"missionId\": 5, \"started\": true, \"finished\": false}, {\"missionId\": 4, \"started\": true, \"finished\": false}]");
			File.WriteAllText(Path.Combine(data, "Server", "records", FriendToken + ".json"), friend.ToJsonString());
			player = new PlayerProcess(data);
			Expect(player, "state: InGameState", CloseLoginBonus);
			return player;
		}

		// Lists the topmost panel's rows until one shows the count ("follows=1").
		static void WaitRows(PlayerProcess player, string count)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				player.Send("rows");
				string line;
				do line = player.Next(); while (line != null && !line.StartsWith("rows: "));
				if (line != null && line.Substring("rows: ".Length).Split(' ').Contains(count)) return;
				Assert.True(clock.Elapsed < Wait, "no rows " + count + " in:\n" + string.Join("\n", player.transcript));
				Thread.Sleep(300);
			}
		}

		// Lists the townspeople until one of that mob id is in the city.
		static void WaitMob(PlayerProcess player, int id)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				player.Send("mobs");
				string line;
				do line = player.Next(); while (line != null && !line.StartsWith("mobs:"));
				if (line != null && line.Split(' ').Any(mob => mob.StartsWith(id + "@"))) return;
				Assert.True(clock.Elapsed < Wait, "no mob " + id + " in:\n" + string.Join("\n", player.transcript));
				Thread.Sleep(500);
			}
		}

		// Taps the townsperson of that mob id where it stands until the console shows the line.
		static void TapMob(PlayerProcess player, int id, string expected)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				player.Send("mobs");
				string line;
				do line = player.Next(); while (line != null && !line.StartsWith("mobs:"));
				var mob = line?.Split(' ').FirstOrDefault(m => m.StartsWith(id + "@"));
				if (mob != null) player.Send("tap " + mob.Substring(mob.IndexOf('@') + 1).TrimEnd('!').Replace(',', ' '));
				var quiet = Stopwatch.StartNew();
				while (quiet.Elapsed < TimeSpan.FromSeconds(1.5))
				{
					if (player.Next() == expected) return;
				}
				Assert.True(clock.Elapsed < Wait, "no \"" + expected + "\" from mob " + id + " in:\n" + string.Join("\n", player.transcript));
			}
		}

		// The lines of the server's request log (<data>/Server/requests.log).
		static List<string> Requests(string data)
		{
			return ReadShared(Path.Combine(data, "Server", "requests.log")).Split('\n').Select(l => l.Trim()).ToList();
		}

		static int[] Follows(string data)
		{
			return Record(data)["follows"].AsArray().Select(x => (int)x).ToArray();
		}

		// An action of that type among those the player posted (the record's log).
		static void WaitAction(string data, string type)
		{
			var clock = Stopwatch.StartNew();
			while (!Actions(data).Contains(type))
			{
				Assert.True(clock.Elapsed < Wait, "no action " + type + " in the record's log: " + string.Join(", ", Actions(data)));
				Thread.Sleep(300);
			}
		}

		static List<string> Actions(string data)
		{
			var log = Record(data)["log"] as JsonArray ?? new JsonArray();
			return log.Select(entry => entry["data"]?["actions"] as JsonArray).Where(actions => actions != null)
				.SelectMany(actions => actions.Select(action => (string)action["action"])).ToList();
		}

		// The new player's record (user 1; the other player on the server is user 2).
		static string RecordFile(string data)
		{
			return Directory.GetFiles(Path.Combine(data, "Server", "records"), "*.json").Single(f => (int)JsonNode.Parse(ReadShared(f))["userId"] == 1);
		}

		static JsonObject Record(string data)
		{
			return (JsonObject)JsonNode.Parse(ReadShared(RecordFile(data)));
		}
	}
}
