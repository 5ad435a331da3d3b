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
	// The building jobs of the city through the start (stubs/Player), as a player types them: the
	// shop (buildings, land, the event shop, coins and a shield for gold, a gold pack, the gacha), collecting, boosting
	// and skipping timers, level-up and promotion, the info window, moving, storing, selling and cancelling, the
	// storage and its rectangle, the layout save slots, and a building's skill. The new player's city
	// (stubs/Server/Data/city.json) has a house at 10,12 and a shop at 10,14, and here a city hall with a skill at
	// 16,10; the welcome present holds 50 gold.
	public class BuildJobsTests
	{
		[Fact]
		public void TheShopBuildsBuysLandAndSellsTheEventBuilding()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					var status = Status(player);
					var coin = int.Parse(status["coin"]);
					var buildings = int.Parse(status["buildings"]);

					// A house from the shop, placed at 5,5: its price leaves the coins.
					OpenShop(player);
					Buy(player, "BuildingList", "House", 5, 5);
					WaitStatus(player, s => int.Parse(s["coin"]) == coin - 100 && int.Parse(s["buildings"]) == buildings + 1);
					WaitAction(data, "Building_create", 1);

					// Land (the shop's second category): the city grows on the side chosen, for the points its size
					// costs (none yet).
					OpenShop(player);
					// The spinner sends its index ("Menu N") once a category is turned to.
					player.Send("Menu 1");
					player.Send("row BuildingList " + Row(player, "BuildingList", "Land") + " OnSelect");
					Expect(player, "state: SingleChooseExtendDirectionState");
					Expect(player, "panel: ExtendDirectionSelectPanel");
					player.Send("OnUpperRight");
					Expect(player, "panel: ConfirmBPPanel");
					player.Send("Apply");
					Expect(player, "state: InGameState");
					WaitAction(data, "Area_extend", 1);

					// The event shop (the fourth category) sells its building from the server's list.
					OpenShop(player);
					player.Send("Menu 3");
					WaitRequest(data, "POST /ajax/event-information/shop");
					Buy(player, "BuildingList", "Blue Home", 8, 5);
					WaitStatus(player, s => int.Parse(s["coin"]) == coin - 200 && int.Parse(s["buildings"]) == buildings + 2);
					WaitAction(data, "Building_create", 2);
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		[Fact]
		public void GoldBuysCoinsAShieldAndAGachaAndAGoldPackAsksTheStore()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					// One present of the two: the welcome gold is accepted, the day's login bonus stays in the box.
					var coin = int.Parse(Status(player)["coin"]);
					player.Send("OnPresent");
					Expect(player, "panel: PresentPanel");
					Assert.Equal(2, WaitRows(player, "elements"));
					player.Send("row elements 0 OnAccept");
					Expect(player, "panel: PresentConfirmPanel");
					WaitStatus(player, s => s["gold"] == "50" && int.Parse(s["coin"]) == coin);
					player.Send("Ok");
					Assert.Equal("Login bonus, day 1.", Answer(player, "row elements 0 description", "row: elements 0 description="));
					Assert.Equal("Login bonus, day 1.", (string)Assert.Single(Record(data)["presents"].AsArray())["description"]);
					Back(player);

					// The HUD's coin button: 1000 coins for 10 gold.
					player.Send("ShowCoinShop");
					Expect(player, "panel: BuildPanel");
					WaitRows(player, "CoinList");
					player.Send("row CoinList 0 OnPurchase");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 1000 && s["gold"] == "40" && s["panel"] == "none");
					WaitRequest(data, "POST /ajax/gold/coin");

					// A shield for 20 gold.
					player.Send("ShowShieldShop");
					Expect(player, "panel: BuildPanel");
					WaitRows(player, "ShieldList");
					player.Send("row ShieldList 0 OnPurchase");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					WaitStatus(player, s => s["gold"] == "20" && s["panel"] == "none");
					WaitRequest(data, "POST /ajax/gold/shield");

					// A gold pack: the birthday is asked first, the server allows the purchase, the store takes no
					// payment.
					player.Send("ShowExchangeCash");
					Expect(player, "panel: BuildPanel");
					WaitRows(player, "ExchangeList");
					player.Send("row ExchangeList 0 OnPurchase");
					Expect(player, "panel: BirthDescriptionPanel");
					player.Send("OnNext");
					Expect(player, "panel: BirthPanel");
					player.Send("OnNext");
					Expect(player, "panel: BirthConfirmPanel");
					player.Send("OnNext");
					WaitRequest(data, "POST /ajax/users/birthday");
					WaitRequest(data, "POST /ajax/gold/canpurchase");
					WaitLog(data, "[Purchase] failedToBuyItem: gold_100");
					Back(player);

					// The gacha (the third category) draws a building into the storage for 10 gold.
					OpenShop(player);
					player.Send("Menu 2");
					WaitRequest(data, "GET /ajax/box-gacha/list");
					SendUntil(player, "OnGacha", "panel: GeneralConfirmPanel");
					player.Send("Ok");
					Expect(player, "state: GachaState");
					Expect(player, "panel: GachaPanel");
					WaitRequest(data, "POST /ajax/box-gacha/exe");
					WaitStatus(player, s => s["gold"] == "10" && s["storage"] == "1");
					player.Send("OnSkip");
					Expect(player, "state: GachaResultState");
					// The result panel shows the drawn building; closing it goes back to the shop, and from there to the city.
					Expect(player, "panel: GachaResultPanel");
					player.Send("OnClose");
					Expect(player, "state: ShopState");
					Back(player);
					player.Quit();
				}
				// The next login brings the prize in the storage, the gold spent.
				using (var player = new PlayerProcess(data))
				{
					Expect(player, "state: InGameState", CloseLoginBonus);
					var status = Status(player);
					Assert.Equal("1", status["storage"]);
					Assert.Equal("10", status["gold"]);
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		[Fact]
		public void BuildingsAreSkippedCollectedBoostedLevelledUpAndPromoted()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					AcceptPresents(player);

					// A power plant and a water tower, each finished at once for gold: the house and the shop get what they need.
					var gold = int.Parse(Status(player)["gold"]);
					OpenShop(player);
					Buy(player, "BuildingList", "Power Plant", 5, 5);
					SkipTimer(player, 5, 5);
					WaitAction(data, "Building_completeWithGold", 1);
					OpenShop(player);
					Buy(player, "BuildingList", "Water Tower", 8, 5);
					SkipTimer(player, 8, 5);
					WaitAction(data, "Building_completeWithGold", 2);
					WaitStatus(player, s => int.Parse(s["gold"]) < gold);

					// The house, with power and water now (without, its tap shows what it lacks), opens its info window.
					Select(player, 10, 12, "building-6");
					player.Send("OnInfo");
					Expect(player, "state: InfoWindowState");
					Expect(player, "panel: InfoWindowPanel");
					Back(player);

					// The shop's coins, collected; then filled again for gold and collected again.
					var coin = int.Parse(Status(player)["coin"]);
					Select(player, 10, 14, "building-7");
					player.Send("CollectBuilding");
					WaitStatus(player, s => int.Parse(s["coin"]) > coin);
					WaitAction(data, "Building_collect", 1);
					coin = int.Parse(Status(player)["coin"]);
					gold = int.Parse(Status(player)["gold"]);
					player.Send("CoinBoostBuilding");
					Expect(player, "panel: ConfirmBoostBuildingPanel");
					player.Send("Ok");
					WaitStatus(player, s => int.Parse(s["gold"]) < gold && s["panel"] == "none");
					player.Send("CollectBuilding");
					WaitStatus(player, s => int.Parse(s["coin"]) >= coin + 100);
					WaitAction(data, "Building_collect", 2);

					// The house goes up a level for 200 coins, finished at once for gold, then is promoted.
					coin = int.Parse(Status(player)["coin"]);
					Select(player, 10, 12, "building-6");
					player.Send("OnLevelUp");
					Expect(player, "state: BuildingLevelUpState");
					Expect(player, "panel: BuildingLevelUpPanel");
					player.Send("OnClickUpgrade");
					Expect(player, "state: InGameState");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin - 200);
					WaitAction(data, "Building_createLevelUp", 1);
					Select(player, 10, 12, "building-6");
					player.Send("ConfirmBoostBuilding");
					Expect(player, "panel: ConfirmBoostBuildingPanel");
					player.Send("Ok");
					WaitAction(data, "Building_completeLevelUpWithGold", 1);
					Select(player, 10, 12, "building-6");
					player.Send("OnUpgrade");
					Expect(player, "state: BuildingUpgradeState");
					Expect(player, "panel: RankUp");
					player.Send("OnClickUpgrade");
					Expect(player, "state: InGameState");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin - 400);
					WaitAction(data, "Building_createPromote", 1);

					// The city hall's skill waits to be used: its balloon opens the skill window over the grid. Cancelled,
					// the skill is offered again; used, its action pays 2 coins for each townsperson in reach (the
					// headquarters' 50), its staff member's effect plays, and the cool time starts again, until it is
					// bought off with gold.
					coin = int.Parse(Status(player)["coin"]);
					Select(player, 16, 10, "building-15");
					player.Send("UseActiveSkill");
					WaitStatus(player, s => s["grid"] == "ActiveSkillViewer");
					player.Send("OnCancel");
					WaitStatus(player, s => s["grid"] == "GridViewer");
					player.Send("UseActiveSkill");
					WaitStatus(player, s => s["grid"] == "ActiveSkillViewer");
					player.Send("OnUse");
					Expect(player, "state: StaffInvokeEffectState");
					Expect(player, "state: InGameState");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 100);
					WaitAction(data, "BuildingSkill_getCoinRangePeople", 1);
					Assert.DoesNotContain("StaffInvokeEffectState.", ReadShared(Path.Combine(data, "Player.log")));
					Select(player, 16, 10, "building-15");
					player.Send("UseActiveSkill");
					Thread.Sleep(1000);
					Assert.Equal("GridViewer", Status(player)["grid"]);
					gold = int.Parse(Status(player)["gold"]);
					player.Send("OnSkillBoost");
					Expect(player, "panel: ConfirmBoostBuildingPanel");
					player.Send("Ok");
					WaitStatus(player, s => int.Parse(s["gold"]) < gold && s["panel"] == "none");
					WaitAction(data, "Building_boostSkillCoolTimeWithGold", 1);
					Select(player, 16, 10, "building-15");
					player.Send("UseActiveSkill");
					WaitStatus(player, s => s["grid"] == "ActiveSkillViewer");
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		[Fact]
		public void BuildingsAreMovedStoredPlacedAgainSoldAndCancelled()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					AcceptPresents(player);
					var buildings = int.Parse(Status(player)["buildings"]);

					// The shop moves to 5,20, then goes into the storage.
					Select(player, 10, 14, "building-7");
					player.Send("BuildingMove");
					Place(player, 5, 20);
					WaitAction(data, "Building_update", 1);
					Select(player, 5, 20, "building-7");
					player.Send("BuildingStorage");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					WaitStatus(player, s => s["storage"] == "1" && int.Parse(s["buildings"]) == buildings - 1);
					WaitAction(data, "StorageBuilding_add", 1);

					// The storage: 10 places more for 10 gold, then the shop is placed again at 4,20.
					player.Send("OnStorage");
					Expect(player, "state: StorageState");
					Expect(player, "panel: StoragePanel");
					player.Send("OnBuildingTab");
					player.Send("OnExpand");
					Expect(player, "panel: ConfirmExpandStoragePanel");
					player.Send("Apply");
					WaitRequest(data, "POST /ajax/storage-capacity/add-building");
					WaitStatus(player, s => s["gold"] == "40" && s["panel"] == "GeneralAlertPanel");
					player.Send("Ok");
					WaitStatus(player, s => s["panel"] == "StoragePanel");
					WaitRows(player, "buildings");
					player.Send("row buildings 0 OnSelect");
					player.Send("OnPlot");
					Expect(player, "state: InGameState");
					Place(player, 4, 20);
					WaitStatus(player, s => s["storage"] == "0" && int.Parse(s["buildings"]) == buildings);
					WaitAction(data, "StorageBuilding_remove", 1);

					// A rectangle over the house stores it.
					player.Send("OnStorage");
					Expect(player, "panel: StoragePanel");
					player.Send("OnRect");
					Expect(player, "state: RectStoreSelectState");
					Place(player, 10, 12);
					WaitStatus(player, s => s["storage"] == "1" && int.Parse(s["buildings"]) == buildings - 1);
					WaitAction(data, "StorageBuilding_addByRange", 1);
					Press(player, "Cancel");
					Expect(player, "state: InGameState");

					// The shop (placed again from the storage, under a new hash) is sold for its 100 coins.
					var coin = int.Parse(Status(player)["coin"]);
					Select(player, 4, 20, null);
					player.Send("ConfirmSellBuilding");
					Expect(player, "panel: BuildingSellConfirmPanel");
					player.Send("Apply");
					WaitStatus(player, s => int.Parse(s["coin"]) == coin + 100 && int.Parse(s["buildings"]) == buildings - 2);
					WaitAction(data, "Building_delete", 1);

					// A park bought and cancelled while it is built.
					OpenShop(player);
					Buy(player, "BuildingList", "Park", 7, 7);
					WaitAction(data, "Building_create", 1);
					Select(player, 7, 7, null);
					player.Send("ConfirmCancelBuilding");
					Expect(player, "panel: BuildingCancelConfirmPanel");
					player.Send("Apply");
					WaitAction(data, "Building_delete", 2);
					WaitStatus(player, s => int.Parse(s["buildings"]) == buildings - 2);
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		[Fact]
		public void ALayoutIsCopiedIntoASlotSavedAndLoadedAgain()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = StartInCity(data))
				{
					var buildings = Status(player)["buildings"];

					// An empty slot keeps only what cannot be stored; copying the city fills it, and it is saved.
					player.Send("OnEdit");
					Expect(player, "state: EditSelectState");
					Expect(player, "panel: EditSelectPanel");
					player.Send("OnSelect 0");
					Expect(player, "state: EditSaveDataState");
					WaitStatus(player, s => int.Parse(s["buildings"]) < int.Parse(buildings));
					player.Send("OnEditCopy");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					WaitStatus(player, s => s["buildings"] == buildings);
					player.Send("OnEditSave");
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");
					Expect(player, "state: EditSelectState");

					// The saved slot brings the layout back; the second slot is still empty.
					player.Send("OnSelect 0");
					Expect(player, "state: EditSaveDataState");
					WaitStatus(player, s => s["buildings"] == buildings);
					player.Send("OnEditCancel");
					Expect(player, "state: EditSelectState");
					player.Send("OnSelect 1");
					Expect(player, "state: EditSaveDataState");
					WaitStatus(player, s => int.Parse(s["buildings"]) < int.Parse(buildings));
					player.Send("OnEditCancel");
					Expect(player, "state: EditSelectState");
					player.Send("OnRequestClose");
					Expect(player, "state: InGameState");
					WaitStatus(player, s => s["buildings"] == buildings);
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

		// A new player in the city. The first start's tutorial and the missions are other jobs: the record marks them
		// done, as for a player who finished them, and the kept token enters the city again. (A mission's townsperson
		// stays at a building, and a tap on that building opens the mission's offer instead of selecting it.)
		static PlayerProcess StartInCity(string data)
		{
			var player = NewPlayerInCity(data);
			player.Quit();
			player.Dispose();
			var record = Record(data);
			record["scenes"] = new JsonArray();
			var missions = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "defs", "mission.json")));
			record["missions"] = new JsonArray(missions.AsArray()
				.Select(m => (JsonNode)new JsonObject { ["missionId"] = (int)m["id"], ["started"] = true, ["finished"] = true }).ToArray());
			// A city hall (building 107, whose active skill has its staff member) built at 16,10.
			((JsonArray)record["city"]["buildings"]).Add(new JsonObject { ["hash"] = "building-15", ["buildingId"] = 107, ["level"] = 1,
				["x"] = 16, ["y"] = 10, ["rotation"] = false, ["completedAt"] = 1700000000 });
			File.WriteAllText(RecordFile(data), record.ToJsonString());
			player = new PlayerProcess(data);
			Expect(player, "state: InGameState", CloseLoginBonus);
			return player;
		}

		// The welcome present's gold, from the present box.
		static void AcceptPresents(PlayerProcess player)
		{
			player.Send("OnPresent");
			Expect(player, "panel: PresentPanel");
			// Accepted once the list shows: a list fetched before would be appended after the accept and keep the box open.
			WaitRows(player, "elements");
			player.Send("OnAcceptAll");
			Expect(player, "panel: PresentConfirmPanel");
			player.Send("Ok");
			Expect(player, "state: InGameState");
			WaitStatus(player, s => s["gold"] == "50");
		}

		static void OpenShop(PlayerProcess player)
		{
			player.Send("OnShop");
			Expect(player, "panel: BuildPanel");
		}

		// The shop's tab of that name, placed at the cell.
		static void Buy(PlayerProcess player, string list, string name, int x, int y)
		{
			player.Send("row " + list + " " + Row(player, list, name) + " OnSelect");
			Expect(player, "state: InGameState");
			Place(player, x, y);
			WaitStatus(player, s => s["grid"] == "GridViewer");
		}

		// Once the construct buttons show: the building (or the frame) moved to the cell, and accepted there.
		static void Place(PlayerProcess player, int x, int y)
		{
			WaitButton(player, "Attept");
			player.Send("tap " + x + " " + y);
			// A tap takes two frames (down, up): the button waits for it.
			Thread.Sleep(300);
			Press(player, "Attept");
		}

		// The index of the row showing that name, once the list has it.
		static int Row(PlayerProcess player, string list, string name)
		{
			var count = WaitRows(player, list);
			for (var i = 0; i < count; i++)
			{
				if (Answer(player, "row " + list + " " + i + " name", "row: ") == list + " " + i + " name=" + name) return i;
			}
			throw new InvalidOperationException("no " + name + " in " + list + ":\n" + string.Join("\n", player.transcript));
		}

		// The count of the topmost panel's list once it has rows.
		static int WaitRows(PlayerProcess player, string list)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				var rows = Answer(player, "rows", "rows: ").Split(' ').Select(x => x.Split('=')).FirstOrDefault(x => x[0] == list);
				if (rows != null && int.Parse(rows[1]) > 0) return int.Parse(rows[1]);
				Assert.True(clock.Elapsed < Wait, "no rows in " + list + ":\n" + string.Join("\n", player.transcript));
				Thread.Sleep(300);
			}
		}

		// The construct buttons' button of that name, pressed once it shows.
		static void Press(PlayerProcess player, string button)
		{
			WaitButton(player, button);
			player.Send("press " + button);
		}

		static void WaitButton(PlayerProcess player, string button)
		{
			var clock = Stopwatch.StartNew();
			while (!Answer(player, "press none", "buttons: ").Split(", ").Contains(button))
			{
				Assert.True(clock.Elapsed < Wait, "no button " + button + ":\n" + string.Join("\n", player.transcript));
				Thread.Sleep(300);
			}
		}

		// The building built at the cell, finished at once for gold.
		static void SkipTimer(PlayerProcess player, int x, int y)
		{
			Select(player, x, y, null);
			player.Send("ConfirmBoostBuilding");
			Expect(player, "panel: ConfirmBoostBuildingPanel");
			player.Send("Ok");
			WaitStatus(player, s => s["panel"] == "none");
		}

		// Taps the cell until the building (any, when hash is null) is selected; a tap on the selected one unselects it.
		static void Select(PlayerProcess player, int x, int y, string hash)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				var selected = Status(player)["selected"];
				if (hash == null ? selected != "none" : selected == hash) return;
				Assert.True(clock.Elapsed < Wait, "nothing selected at " + x + "," + y + ":\n" + string.Join("\n", player.transcript));
				player.Send("tap " + x + " " + y);
				Thread.Sleep(700);
			}
		}

		// The device's back button until no panel is up. A panel shows from the frame after it is asked for (the panel
		// manager's queue); a back key before that would close it before it opened.
		static void Back(PlayerProcess player)
		{
			Thread.Sleep(500);
			for (var i = 0; i < 3; i++)
			{
				var panel = Status(player)["panel"];
				if (panel == "none") return;
				player.Send("back");
				// The panel hides over a few frames: the next back is for the panel under it.
				var clock = Stopwatch.StartNew();
				while (Status(player)["panel"] == panel && clock.Elapsed < TimeSpan.FromSeconds(3)) Thread.Sleep(300);
			}
			WaitStatus(player, s => s["panel"] == "none");
		}

		// A line typed again until the console shows the expected line: a view built over frames (the shop's gacha
		// tab) knows its command once it is there.
		static void SendUntil(PlayerProcess player, string line, string expected)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				player.Send(line);
				for (string next; (next = player.Next()) != null;)
				{
					if (next == expected) return;
				}
				Assert.True(clock.Elapsed < Wait, "no \"" + expected + "\" in:\n" + string.Join("\n", player.transcript));
			}
		}

		static void WaitStatus(PlayerProcess player, Func<Dictionary<string, string>, bool> done)
		{
			var clock = Stopwatch.StartNew();
			while (!done(Status(player)))
			{
				Assert.True(clock.Elapsed < Wait, "status not reached in:\n" + string.Join("\n", player.transcript));
				Thread.Sleep(300);
			}
		}

		// A request the server answered (<data>/Server/requests.log).
		static void WaitRequest(string data, string line)
		{
			WaitFile(Path.Combine(data, "Server", "requests.log"), text => text.Split('\n').Any(l => l.Trim() == line), "no request " + line);
		}

		// A line of the engine's log (<data>/Player.log).
		static void WaitLog(string data, string line)
		{
			WaitFile(Path.Combine(data, "Player.log"), text => text.Contains(line), "no \"" + line + "\" in Player.log");
		}

		// At least count actions of that type among those the player posted (the record's log).
		static void WaitAction(string data, string type, int count)
		{
			WaitFile(RecordFile(data), text => Actions(data).Count(a => a == type) >= count, "fewer than " + count + " " + type + " actions");
		}

		static void WaitFile(string path, Func<string, bool> done, string message)
		{
			var clock = Stopwatch.StartNew();
			while (!(File.Exists(path) && done(ReadShared(path))))
			{
				Assert.True(clock.Elapsed < Wait, message);
				Thread.Sleep(300);
			}
		}
	}
}
