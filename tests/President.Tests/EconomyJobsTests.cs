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
	// The economy jobs of the city through the start (stubs/Player), as a player types them: the
	// hub and friend polling, overlook, the staff list, buyout view, repair, release, producing and the product
	// depot, shipping, the market, fishing and moving to another area. The buildings they need are in the new player's city
	// (stubs/Server/Data/city.json): a factory at 17,13, a burnt house at 20,14, rocks at 20,20 and 22,20, a harbour
	// at 17,16, a market at 17,19 and a pier at 22,16.
	public class EconomyJobsTests
	{
		[Fact]
		public void HubPollsFriendsAndRepairReleaseOverlookAndBuyoutViewRun()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					// The hub: the friends' polling and the multiplayer status are asked for on entering the city.
					WaitRequest(data, "GET /ajax/user-friends/polling");
					WaitRequest(data, "GET /ajax/multi-plays/show");

					player.Send("ShowOverlook");
					Expect(player, "panel: OverlookPanel");
					Back(player);

					// The staff list (no view model of its own in the tree) opens and closes.
					player.Send("ShowStaffList");
					Expect(player, "panel: StaffSelectPanel");
					player.Send("OnClose");
					WaitStatus(player, s => s["panel"] == "none");

					player.Send("BuildingBuyout");
					WaitStatus(player, s => s["grid"] == "BuyoutViewer");
					player.Send("BuildingBuyout");
					WaitStatus(player, s => s["grid"] == "GridViewer");

					// The burnt house: its bad-status popup offers the repair, paid in coins.
					var coin = int.Parse(Status(player)["coin"]);
					Select(player, 20, 14, "building-11");
					player.Send("OnBadStatusRepair");
					Expect(player, "panel: RepairPanel");
					player.Send("OnClickRepair");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin - 10 && s["panel"] == "none");
					WaitAction(data, "Ability_buildingRepair");

					// A rock: released with gold it asks first; the new player has no gold.
					Select(player, 22, 20, "building-10");
					player.Send("OnRelease");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					Expect(player, "panel: InsufficientPanel");
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		[Fact]
		public void ProductsAreMadeStoredUsedShippedAndTheMarketOpens()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data, 50))
				{
					// Two steels at the factory (10 coins each), collected from its balloon.
					var coin = int.Parse(Status(player)["coin"]);
					Select(player, 17, 13, "building-8");
					player.Send("plant.OnProduceButton");
					Expect(player, "panel: ProductPanel");
					player.Send("row products 0 onStartProcessing");
					player.Send("row products 0 onStartProcessing");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin - 20);
					WaitAction(data, "Product_create");
					Back(player);
					// Each takes 3 s, one after the other; what is done is collected at each try.
					WaitStatus(player, s =>
					{
						if (s["items"] == "2") return true;
						player.Send("ProduceCollect");
						Thread.Sleep(1000);
						return false;
					});
					WaitAction(data, "Product_collect");

					// The depot lists them; using one shows its uses and goes back to the city.
					Select(player, 17, 13, "building-8");
					player.Send("OnAsset");
					Expect(player, "state: ProductDepotState");
					Expect(player, "panel: ProductDepotPanel");
					player.Send("row items 0 OnUseItem");
					Expect(player, "panel: ProductUsePanel");
					player.Send("OnClose");
					WaitStatus(player, s => s["panel"] == "none");

					// A steel removes a rock.
					var buildings = int.Parse(Status(player)["buildings"]);
					Select(player, 20, 20, "building-9");
					player.Send("OnReleaseUseItem");
					WaitStatus(player, s => int.Parse(s["buildings"]) == buildings - 1 && s["items"] == "1");
					WaitAction(data, "BuildingObject_releaseObject");

					// The harbour ships the other for 50 coins.
					coin = int.Parse(Status(player)["coin"]);
					Select(player, 17, 16, "building-12");
					player.Send("OnShip");
					Expect(player, "state: ShippingState");
					Expect(player, "panel: ShippingPanel");
					WaitRequest(data, "POST /ajax/shipping/list");
					player.Send("row shippings 0 OnShip");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 50 && s["items"] == "0");
					WaitRequest(data, "POST /ajax/shipping/ship");
					// The glass it lacks for the next order is paid in gold, and the wait for the order after it
					// bought off: each charged once, the gold shown that of the record.
					player.Send("row shippings 1 OnShip");
					Expect(player, "panel: ConfirmUsedGoldForItemPanel");
					player.Send("Ok");
					WaitRequest(data, "POST /ajax/shipping/ship-with-gold");
					player.Send("row shippings 1 OnBoost");
					Expect(player, "panel: ConfirmBoostBuildingPanel");
					player.Send("Ok");
					WaitRequest(data, "POST /ajax/shipping/boost-with-gold");
					var gold = WaitStatus(player, s => s["panel"] == "ShippingPanel" && int.Parse(s["gold"]) < 49)["gold"];
					Assert.Equal((int)Record(data)["gold"], int.Parse(gold));
					player.Send("back");
					Expect(player, "state: InGameState");

					Select(player, 17, 19, "building-13");
					player.Send("OnMarket");
					Expect(player, "state: MarketSellState");
					Expect(player, "panel: MarketPanel");
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		[Fact]
		public void FishingStartsAndTheCityMovesToAnOpenedArea()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data, 50))
				{
					Select(player, 22, 16, "building-14");
					player.Send("fishing.OnFish 0");
					WaitRequest(data, "POST /ajax/fishing/start");
					// Its catch is not offered while it fishes.
					player.Send("FishingCollect");
					// The boost with gold: charged once, the client's gold is the record's.
					player.Send("fishing.OnFishingBoost");
					Expect(player, "panel: ConfirmBoostBuildingPanel");
					player.Send("Ok");
					WaitRequest(data, "POST /ajax/fishing/boost-with-gold");
					var gold = (int)Record(data)["gold"];
					Assert.True(gold < 50);
					WaitStatus(player, s => s["panel"] == "none" && s["gold"] == gold.ToString());

					// Over, the fishing offers its catch as a finished product is offered; no other fishing starts until
					// it is taken. Taken, its two fish are the player's, and the pier fishes again.
					Select(player, 22, 16, "building-14");
					player.Send("fishing.OnFish 0");
					player.Send("FishingCollect");
					WaitStatus(player, s => s["items"] == "2");
					Select(player, 22, 16, "building-14");
					player.Send("fishing.OnFish 0");
					WaitRequests(data, "POST /ajax/fishing/start", 2);
					Thread.Sleep(1000);
					Assert.Equal(2, Requests(data, "POST /ajax/fishing/start"));
					Assert.Equal(1, Requests(data, "POST /ajax/fishing/complete"));

					// The arrow to the next area up: the area is opened for its points (none here).
					player.Send("press LockedButton");
					Expect(player, "panel: ConfirmAreaReleasePanel");
					player.Send("Apply");
					WaitAction(data, "Area_release");
					player.Quit();
				}
				// Area 11, above area 3, is opened too: it lies on the map's edge, with no areas above it.
				var record = Record(data);
				((JsonArray)record["city"]["areas"]).Add(JsonNode.Parse("{\"hash\":\"area-11\",\"areaId\":11,\"range\":[0,0,29,29],\"people\":0}"));
				File.WriteAllText(RecordFile(data), record.ToJsonString());
				// The area comes with the next login: its arrow takes the player there, to an empty city.
				using (var player = new PlayerProcess(data))
				{
					Expect(player, "state: InGameState", CloseLoginBonus);
					player.Send("press ArrowButton");
					Expect(player, "state: ChangeAreaState");
					Expect(player, "state: StartingState");
					Expect(player, "state: InGameState", CloseLoginBonus);
					WaitRequest(data, "POST /ajax/users/area-move");
					WaitStatus(player, s => s["buildings"] == "0");
					// Up again, to the edge area: its arrows show the neighbours that are there, the one down leads back.
					for (var move = 2; move <= 3; move++)
					{
						player.Send("press ArrowButton");
						Expect(player, "state: ChangeAreaState");
						Expect(player, "state: InGameState", CloseLoginBonus);
						WaitRequests(data, "POST /ajax/users/area-move", move);
					}
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

		// A new player in the city, past the first start's tutorial (another job): when the server still has its
		// scene to run, the record marks it done, as for a player who finished it, and the city is entered again
		// with the kept token (and the gold given).
		static PlayerProcess StartInCity(string data, int gold = 0)
		{
			var player = NewPlayerInCity(data);
			var record = Record(data);
			if (record["scenes"] is JsonArray scenes && scenes.Count > 0 || gold > 0)
			{
				player.Quit();
				player.Dispose();
				record["scenes"] = new JsonArray();
				record["gold"] = gold;
				File.WriteAllText(RecordFile(data), record.ToJsonString());
				player = new PlayerProcess(data);
				Expect(player, "state: InGameState", CloseLoginBonus);
			}
			return player;
		}

		// Taps the cell until the building is selected (a townsperson walking over it takes the tap first).
		static void Select(PlayerProcess player, int x, int y, string hash)
		{
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed < Wait)
			{
				var selected = Status(player)["selected"];
				if (selected == hash) return;
				// A tap on the selected building, or another, changes the selection; none selected takes one tap.
				player.Send("tap " + x + " " + y);
				Thread.Sleep(700);
			}
			Assert.Fail("building " + hash + " at " + x + "," + y + " not selected:\n" + string.Join("\n", player.transcript));
		}

		// The device's back button until no panel is up (the first press may only bring the HUD back to normal).
		static void Back(PlayerProcess player)
		{
			for (var i = 0; i < 3 && Status(player)["panel"] != "none"; i++)
			{
				player.Send("back");
				Thread.Sleep(700);
			}
			WaitStatus(player, s => s["panel"] == "none");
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

		// The requests the server answered with that line (<data>/Server/requests.log).
		static int Requests(string data, string line)
		{
			return ReadShared(Path.Combine(data, "Server", "requests.log")).Split('\n').Count(l => l.Trim() == line);
		}

		static void WaitRequests(string data, string line, int count)
		{
			var clock = Stopwatch.StartNew();
			while (Requests(data, line) < count)
			{
				Assert.True(clock.Elapsed < Wait, "fewer than " + count + " requests " + line);
				Thread.Sleep(300);
			}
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
	}
}
