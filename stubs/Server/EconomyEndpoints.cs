// Part of the stand-in of the game's server (see GameServer.cs).
// The server's side of the city's economy actions: what the game's server sends back for the actions a
// player posts to */execute. A product queued at a building (Product_create, Product_createWithGold) is
// answered with the building's products and what each yields (Product_upgrade): the rows of
// building-product-item, each its item times its productCount. An obstacle of the city whose hit points a
// removal (BuildingObject_releaseObject, ...WithGold) takes to nothing is deleted (Building_delete).
// A shipping building's orders (/ajax/shipping/*) are those of Data/shipping.json: one shipped or cancelled
// gives way to the next of the file, ready a minute later (at once for gold or tickets). A fishing
// (/ajax/fishing/*) starts when asked, and is over when bought with tickets; its catch (/ajax/fishing/complete) is
// that of Data/fishing-catch.json for the fishing, its items added to the record. An area opened (Area_release)
// joins the record's city, empty; moving there (/ajax/users/area-move) makes it the city's first area, the one the
// login gives, with its own buildings. The queues, hit points and orders last as long as the server runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using President;

namespace ServerStandIn {
	static class EconomyEndpoints {
		// The products queued at each building, by the player's token and the building's hash.
		static readonly ConcurrentDictionary<string, List<long>> s_products = new ConcurrentDictionary<string, List<long>>();
		// The hit points left of each obstacle hit so far, by the player's token and the obstacle's hash.
		static readonly ConcurrentDictionary<string, long> s_hitPoints = new ConcurrentDictionary<string, long>();

		// The orders each shipping building offers, by the player's token and the building's hash.
		static readonly ConcurrentDictionary<string, List<Dictionary<string, object>>> s_shippings = new ConcurrentDictionary<string, List<Dictionary<string, object>>>();
		// How long a building waits for the order that takes the place of one shipped or cancelled.
		static readonly TimeSpan SHIPPING_WAIT = TimeSpan.FromMinutes(1);

		public static void Register(GameServer server, Dictionary<string, Func<Call, object>> map) {
			// A shipping building's orders: those of Data/shipping.json, each ready now.
			map["/ajax/shipping/list"] = call => {
				var orders = Orders(server, call);
				lock (orders) return orders.Select(Answer).ToList();
			};
			map["/ajax/shipping/ship"] = call => NextOrder(server, call, 0);
			map["/ajax/shipping/ship-with-gold"] = call => NextOrder(server, call, call.Int("gold"));
			map["/ajax/shipping/cancel"] = call => NextOrder(server, call, 0);
			// The wait for the next order ends now.
			map["/ajax/shipping/boost-with-gold"] = call => Ready(server, call, call.Int("gold"));
			map["/ajax/shipping/boost-with-ticket"] = call => Ready(server, call, 0);

			// The player goes to another of its areas: the login then gives that area and its buildings.
			map["/ajax/users/area-move"] = call => {
				Move(server, call, call.Int("areaId"));
				return PlainTree.Dic("success", 1L, "reason", "");
			};

			// A fishing starts now; bought with gold or tickets, it is over.
			map["/ajax/fishing/start"] = call => PlainTree.Dic("fishing", Fishing(call, DateTime.UtcNow));
			map["/ajax/fishing/boost-with-gold"] = call => {
				SpendGold(server, call, call.Int("gold"));
				return PlainTree.Dic();
			};
			map["/ajax/fishing/boost-with-ticket"] = call => {
				var fishing = server.data.Rows("fishing").Cast<Dictionary<string, object>>().First(r => PlainTree.Long(r["id"]) == call.Int("fishingId"));
				return PlainTree.Dic("fishing", Fishing(call, DateTime.UtcNow.AddSeconds(-PlainTree.Long(fishing["fishingTime"]))));
			};
			map["/ajax/fishing/complete"] = call => {
				var rewards = ((List<object>)server.data.Template("fishing-catch")).Cast<Dictionary<string, object>>()
					.Where(c => PlainTree.Long(c["fishingId"]) == call.Int("fishingId")).SelectMany(c => (List<object>)c["rewards"]).ToList();
				server.records.Update(call.Player(), r => {
					foreach (var reward in rewards.Cast<Dictionary<string, object>>().Where(x => PlainTree.Str(x["type"]) == "ITEM")) {
						var id = (int)PlainTree.Long(reward["id"]);
						var item = r.items.FirstOrDefault(i => i.itemId == id);
						if (item == null) r.items.Add(new ItemCount { itemId = id, count = (int)PlainTree.Long(reward["value"]) });
						else item.count += (int)PlainTree.Long(reward["value"]);
					}
				});
				return PlainTree.Dic("rewards", rewards, "events", new List<object>());
			};
		}

		// A neighbouring area opened to the player (Area_release): a new, empty area of the city, at the area's
		// initial size.
		static void Release(GameServer server, Call call, long areaId) {
			var row = server.data.Rows("area").Cast<Dictionary<string, object>>().First(r => PlainTree.Long(r["id"]) == areaId);
			server.records.Update(call.Player(), r => {
				var areas = (JsonArray)r.city["areas"];
				if (areas.Any(a => (long)a["areaId"] == areaId)) return;
				areas.Add(new JsonObject {
					["hash"] = "area-" + areaId, ["areaId"] = areaId,
					["range"] = JsonNode.Parse(PlainTree.ToJson(row["initialSize"])), ["people"] = 0 });
			});
		}

		// The city's first area is the one the player is in; the buildings of the others wait in "areaBuildings".
		static void Move(GameServer server, Call call, long areaId) {
			server.records.Update(call.Player(), r => {
				var areas = (JsonArray)r.city["areas"];
				var area = areas.FirstOrDefault(a => (long)a["areaId"] == areaId);
				if (area == null) throw new CallError(ErrorType.WARNING, "The area is not open to the player.");
				var current = (long)areas[0]["areaId"];
				if (current == areaId) return;
				var waiting = r.city["areaBuildings"] as JsonObject ?? new JsonObject();
				r.city.Remove("areaBuildings");
				waiting[current.ToString()] = r.city["buildings"].DeepClone();
				r.city["buildings"] = waiting[areaId.ToString()]?.DeepClone() ?? new JsonArray();
				waiting.Remove(areaId.ToString());
				r.city["areaBuildings"] = waiting;
				areas.Remove(area);
				areas.Insert(0, area);
			});
		}

		// FishingModel.
		static Dictionary<string, object> Fishing(Call call, DateTime startedAt) {
			call.Player();
			return PlainTree.Dic("buildingId", (long)call.Int("buildingId"), "fishingId", (long)call.Int("fishingId"), "startedAt", PlainTree.UnixSeconds(startedAt));
		}

		static List<Dictionary<string, object>> Orders(GameServer server, Call call) {
			call.Player();
			var building = call.Str("buildingHash");
			return s_shippings.GetOrAdd(call.token + "/" + building, _ => ((List<object>)server.data.Template("shipping"))
				.Select((order, i) => Order(building, i, (Dictionary<string, object>)order, DateTime.UtcNow)).ToList());
		}

		static Dictionary<string, object> Order(string building, int number, Dictionary<string, object> template, DateTime startedAt) {
			var order = (Dictionary<string, object>)PlainTree.Copy(template);
			order["hash"] = building + "-shipping-" + number;
			order["number"] = (long)number;
			order["startedAt"] = PlainTree.UnixSeconds(startedAt);
			return order;
		}

		// The order shipped or cancelled gives way to the next one of the file, which waits a while.
		static object NextOrder(GameServer server, Call call, int gold) {
			var orders = Orders(server, call);
			lock (orders) {
				var index = orders.FindIndex(o => PlainTree.Str(o["hash"]) == call.Str("shippingHash"));
				if (index < 0) throw new CallError(ErrorType.WARNING, "There is no such order.");
				SpendGold(server, call, gold);
				var templates = (List<object>)server.data.Template("shipping");
				var number = (int)PlainTree.Long(orders.Max(o => o["number"])) + 1;
				orders[index] = Order(call.Str("buildingHash"), number, (Dictionary<string, object>)templates[number % templates.Count], DateTime.UtcNow + SHIPPING_WAIT);
				return Answer(orders[index]);
			}
		}

		static object Ready(GameServer server, Call call, int gold) {
			var orders = Orders(server, call);
			lock (orders) {
				var order = orders.FirstOrDefault(o => PlainTree.Str(o["hash"]) == call.Str("shippingHash"));
				if (order == null) throw new CallError(ErrorType.WARNING, "There is no such order.");
				SpendGold(server, call, gold);
				order["startedAt"] = PlainTree.UnixSeconds(DateTime.UtcNow);
				return Answer(order);
			}
		}

		static void SpendGold(GameServer server, Call call, int gold) {
			if (gold <= 0) return;
			if (call.Player().gold < gold) throw new CallError(ErrorType.WARNING, "Not enough gold.");
			server.records.Update(call.record, r => r.gold -= gold);
		}

		// ShippingModel: the order without the server's own numbering.
		static object Answer(Dictionary<string, object> order) {
			var answer = (Dictionary<string, object>)PlainTree.Copy(order);
			answer.Remove("number");
			return answer;
		}

		// Adds to call.actions what the posted actions bring back.
		public static void Reply(GameServer server, Call call, object posted) {
			var actions = (posted as IDictionary<string, object>)?["actions"] as List<object>;
			if (actions == null) return;
			foreach (var action in actions.OfType<IDictionary<string, object>>()) {
				var type = PlainTree.Str(action["action"]);
				if (type == "Area_release") Release(server, call, PlainTree.Long(action["areaId"]));
				var hash = PlainTree.Str(action.TryGetValue("hash", out var h) ? h : null);
				if (hash == null) continue;
				var queue = s_products.GetOrAdd(call.token + "/" + hash, _ => new List<long>());
				lock (queue) {
					if (type == "Product_create" || type == "Product_createWithGold") {
						queue.Add(PlainTree.Long(action["buildingProductItemId"]));
						Add(call, Upgrade(server, action, hash, queue));
					} else if (type == "Product_collect") {
						var count = (int)Math.Min(PlainTree.Long(action.TryGetValue("count", out var c) ? c : null), queue.Count);
						queue.RemoveRange(0, count);
					}
				}
				if (type == "BuildingObject_releaseObject" || type == "BuildingObject_releaseObjectWithGold") {
					if (Damage(server, call, hash, PlainTree.Long(action["buildingDeleteItemId"])) <= 0) Add(call, Delete(action, hash));
				}
			}
		}

		// What is left of an obstacle of the city after the damage of a removal item's row; it starts at the hp the
		// city gives it.
		static long Damage(GameServer server, Call call, string hash, long deleteItemId) {
			var row = server.data.Rows("building-delete-item").Cast<Dictionary<string, object>>().First(r => PlainTree.Long(r["id"]) == deleteItemId);
			var building = ((List<object>)Endpoints.City(call.Player())["buildings"]).Cast<Dictionary<string, object>>().First(b => PlainTree.Str(b["hash"]) == hash);
			var hp = s_hitPoints.GetOrAdd(call.token + "/" + hash, _ => PlainTree.Long(building.TryGetValue("hp", out var h) ? h : null, 1));
			return s_hitPoints[call.token + "/" + hash] = hp - PlainTree.Long(row["damage"]);
		}

		// BuildingDeleteAction: the obstacle is gone.
		static Dictionary<string, object> Delete(IDictionary<string, object> posted, string hash) {
			return PlainTree.Dic(
				"action", "Building_delete",
				"actionHash", Guid.NewGuid().ToString("N"),
				"userId", posted["userId"],
				"time", posted["time"],
				"hash", hash,
				"version", 0L);
		}

		static void Add(Call call, object action) {
			if (call.actions == null) call.actions = new List<object>();
			call.actions.Add(action);
		}

		// UpgradeProductItemAction: every product of the building's queue with its yield.
		static Dictionary<string, object> Upgrade(GameServer server, IDictionary<string, object> posted, string hash, List<long> queue) {
			var rows = server.data.Rows("building-product-item").Cast<Dictionary<string, object>>().ToList();
			var products = queue.Select(id => {
				var row = rows.First(r => PlainTree.Long(r["id"]) == id);
				return (object)PlainTree.Dic("productItemId", id, "upgradeItems", new List<object> {
					PlainTree.Dic("itemId", row["itemId"], "count", row["productCount"], "rarity", 1L) });
			}).ToList();
			return PlainTree.Dic(
				"action", "Product_upgrade",
				"actionHash", Guid.NewGuid().ToString("N"),
				"userId", posted["userId"],
				"time", posted["time"],
				"hash", hash,
				"version", 0L,
				"productItems", products);
		}
	}
}
