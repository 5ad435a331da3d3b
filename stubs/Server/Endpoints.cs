// Part of the stand-in of the game's server (see GameServer.cs).
// The endpoints of start-up, the account and the player's own city. Each answers a plain tree in the shape of
// its request class' answer type (checked with the game's reader before it is sent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using President;
using President.Networking;

namespace ServerStandIn {
	static class Endpoints {
		const string REGION = ApiRegionManager.DEFAULT_REGION;
		const int LOGIN_BONUS_COIN = 100;
		const int WELCOME_GOLD = 50;
		const string GOLD_PACK = "gold_100";
		const int STORAGE_COST = 10, STORAGE_EXTEND = 10, BUILDING_STORAGE_MAX = 100, ITEM_STORAGE_MAX = 200;

		public static void Register(GameServer server, Dictionary<string, Func<Call, object>> map) {
			// Start-up
			map["/ajax/settings/region"] = call => PlainTree.Dic("region", REGION, "apis", new List<object>());
			map["/ajax/defs/index"] = call => server.data.DefIndex();
			// The asset versions travel in every envelope; this request only asks for one.
			map["/ajax/asset-bundle/version"] = call => PlainTree.Dic();

			// Account
			map["/ajax/users/create"] = call => CreateUser(server, call);
			map["/ajax/users/login"] = call => Login(server, call);
			map["/ajax/registers/create-session"] = call => {
				call.headers[President.Networking.HTTP.SESSION_HEADER] = Protocol.NewSecret();
				return PlainTree.Dic();
			};
			map["/ajax/registers/create-code"] = call => {
				var player = call.Player();
				var code = server.random.Next(100000, 1000000).ToString();
				server.records.Update(player, r => r.transferCode = code);
				return PlainTree.Dic("code", code, "expiredAt", PlainTree.UnixSeconds(DateTime.UtcNow.AddDays(1)));
			};
			map["/ajax/registers/use-code"] = call => {
				var code = call.Str("code");
				var player = server.records.All().FirstOrDefault(r => !string.IsNullOrEmpty(code) && r.transferCode == code);
				if (player == null) throw new CallError(ErrorType.WARNING, "The code is not valid.");
				// The player moves to the device that used the code.
				server.records.Update(player, r => { r.transferCode = null; r.deviceId = call.Str("deviceId"); });
				return SignIn(call, player);
			};
			// The platform's (Game Center, Google) and Facebook's accounts linked to a record: linked by its create
			// request, the status from the record, and the sign-in as the record linked (none: an error).
			foreach (var service in new[] { "game-center", "google", "facebook" }) {
				var link = service;
				map["/ajax/registers/create-" + link + "-account"] = call => {
					var player = call.Player();
					var id = AccountId(call);
					var other = Linked(server, link, id);
					if (string.IsNullOrEmpty(id) || (other != null && other != player)) throw new CallError(ErrorType.WARNING, "This account is linked to another player.");
					server.records.Update(player, r => r.accounts[link] = id);
					return call.entry.responseType == typeof(President.Models.Apis.RegisterAccount.Result) ? PlainTree.Dic("succeeded", true) : ApiTable.EmptyTree(call.entry.responseType);
				};
				map["/ajax/registers/status-" + link + "-account"] = call => {
					var player = Linked(server, link, AccountId(call));
					if (player == null) return PlainTree.Dic("status", "NOT_REGISTERED");
					return PlainTree.Dic("status", "REGISTERED", "userId", (long)player.userId, "name", player.name, "level", (long)player.levelId);
				};
				map["/ajax/registers/auth-" + link] = call => SignIn(call, Linked(server, link, AccountId(call)));
			}
			// An e-mail account: the address and the password's hash on the record (SettingEndpoints.Hash).
			map["/ajax/registers/create-bcity-account"] = call => {
				var player = call.Player();
				var email = (call.Str("email") ?? "").Trim();
				var password = call.Str("password");
				if (email.Length == 0 || string.IsNullOrEmpty(password) || password != call.Str("confirmPassword")) throw new CallError(ErrorType.WARNING, "The e-mail or the password is not valid.");
				var owner = ByEmail(server, email);
				if (owner != null && owner != player) throw new CallError(ErrorType.WARNING, "This e-mail is registered already.");
				server.records.Update(player, r => { r.email = email; r.emailPassword = SettingEndpoints.Hash(password); });
				return ApiTable.EmptyTree(call.entry.responseType);
			};
			map["/ajax/registers/auth-bcity"] = call => {
				var player = ByEmail(server, call.Str("email"));
				return SignIn(call, player != null && player.emailPassword == SettingEndpoints.Hash(call.Str("password") ?? "") ? player : null);
			};
			map["/ajax/users/rename"] = call => {
				var name = call.Str("name");
				if (string.IsNullOrWhiteSpace(name)) throw new CallError(ErrorType.WARNING, "The name is empty.");
				server.records.Update(call.Player(), r => r.name = name.Trim());
				return PlainTree.Dic("name", call.record.name);
			};
			map["/ajax/users/gold-num"] = call => (long)call.Player().gold;
			map["/ajax/users/passport"] = call => {
				var id = call.Int("passportId");
				var passport = server.data.Rows("passport").Cast<Dictionary<string, object>>().FirstOrDefault(row => PlainTree.Long(row["id"]) == id);
				if (passport == null || !PlainTree.Bool(passport["isPlayable"])) throw new CallError(ErrorType.WARNING, "There is no such avatar.");
				server.records.Update(call.Player(), r => {
					r.isSetPassport = true;
					r.passportId = id;
					r.clothVariationNum = call.Int("clothVariationNum");
					r.skinVariationNum = call.Int("skinVariationNum");
				});
				return PlainTree.Dic();
			};
			// The avatars a player may choose, new until looked at (visitor-set-old).
			map["/ajax/user-friends/visitor-list"] = call => {
				var me = call.Player();
				return PlainTree.Dic("visitors", server.data.Rows("passport").Cast<Dictionary<string, object>>().Where(row => PlainTree.Bool(row["isPlayable"]))
					.Select(row => (object)PlainTree.Dic("targetPassportId", row["id"], "isNew", !me.seenPassports.Contains((int)PlainTree.Long(row["id"])))).ToList());
			};
			map["/ajax/users/visitor-set-old"] = call => {
				var ids = call.Ints("passportIds");
				server.records.Update(call.Player(), r => r.seenPassports.AddRange(ids.Where(id => !r.seenPassports.Contains(id)).Distinct()));
				return PlainTree.Dic();
			};
			// One gold pack is listed; the store (the platform's, not this server) never takes the payment.
			map["/ajax/gold/purchaseitemlist"] = call => PlainTree.Dic("result", PlainTree.Dic("shopList", new List<object> {
				PlainTree.Dic("productId", GOLD_PACK, "price", 120L, "priceIncludeTax", 120L, "crystalNum", 100L, "discount", "", "name", "100 Gold", "iconImg", ""),
			}));
			map["/ajax/gold/canpurchase"] = call => PlainTree.Dic("productId", call.Str("productId"), "result", call.Str("productId") == GOLD_PACK ? 1L : 0L, "reason", "");
			map["/ajax/storage-capacity/add-building"] = call => AddCapacity(server, call, true);
			map["/ajax/storage-capacity/add-item"] = call => AddCapacity(server, call, false);
			map["/ajax/users/birthday"] = call => {
				var birthday = new DateTime(call.Int("year"), call.Int("month"), 1, 0, 0, 0, DateTimeKind.Utc);
				server.records.Update(call.Player(), r => r.birthday = birthday);
				return Birth(call.record);
			};

			// The player's city
			map["/ajax/users/login-bonus"] = call => LoginBonus(server, call);
			map["/ajax/user-layout/update"] = call => LayoutUpdate(server, call);
			foreach (var path in new[] { "/ajax/single-plays/execute", "/ajax/attack-plays/execute", "/ajax/social-plays/execute", "/ajax/multi-plays/execute" }) {
				map[path] = call => Execute(server, call);
			}
			map["/ajax/user-logs/city-log"] = call => CityLog(call.Player());
			map["/ajax/user-friends/polling"] = call => PlainTree.Dic("interval", 30L, "events", SocialEndpoints.FriendEvents(server, call.Player()), "hasVisitor", RoomEndpoints.HasVisitors(call.Player()));

			// Gacha
			map["/ajax/gacha/drow-building"] = call => {
				var row = DrawBuilding(server);
				server.records.Update(call.Player(), r => r.log.Add(new LogEntry { time = DateTime.UtcNow, path = "/ajax/gacha/drow-building", data = JsonValue.Create(PlainTree.Long(row["id"])) }));
				return row;
			};
			map["/ajax/box-gacha/list"] = call => GachaList(server);
			// The event shop of a category group: its buildings on sale (EventStoreModel).
			map["/ajax/event-information/shop"] = call => EventShop(server, call.Int("categoryGroupId"));
			// Gold spent in the shop: coins, or a shield against attacks for the minutes of its row.
			map["/ajax/gold/coin"] = call => {
				SpendGold(server, call, "store-coin", (r, row) => r.coin += (int)PlainTree.Long(row["coin"]));
				return PlainTree.Dic();
			};
			map["/ajax/gold/shield"] = call => {
				var shield = SpendGold(server, call, "store-shield", (r, row) => { });
				return PlainTree.Dic("shield", PlainTree.Dic("expiredAt", PlainTree.UnixSeconds(DateTime.UtcNow.AddMinutes(PlainTree.Long(shield["minutes"])))));
			};
			map["/ajax/box-gacha/exe"] = call => GachaDraw(server, call);
		}

		// --- account ---

		static object CreateUser(GameServer server, Call call) {
			var companyId = call.Int("companyId");
			if (!server.data.Rows("company").Any(row => PlainTree.Long(((Dictionary<string, object>)row)["id"]) == companyId)) {
				throw new CallError(ErrorType.WARNING, "There is no company " + companyId + ".");
			}
			var city = (Dictionary<string, object>)server.data.Template("city");
			var player = server.records.Create(r => {
				r.deviceId = call.Str("d");
				r.companyId = companyId;
				r.language = string.IsNullOrEmpty(call.Str("language")) ? "en" : call.Str("language");
				r.name = "President " + r.userId;
				r.coin = 1000;
				r.gold = 0;
				r.loginDays = 1;
				r.lastLoginAt = DateTime.UtcNow;
				// The attackers a new player starts with are listed beside the city.
				var attackers = city.ContainsKey("attackerItems") ? (List<object>)city["attackerItems"] : new List<object>();
				city.Remove("attackerItems");
				r.attackers = attackers.Cast<Dictionary<string, object>>().Select(a => new ItemCount { itemId = (int)PlainTree.Long(a["itemId"]), count = (int)PlainTree.Long(a["count"]) }).ToList();
				r.city = (JsonObject)JsonNode.Parse(PlainTree.ToJson(city));
				ProgressEndpoints.NewPlayer(server, r);
				r.presents.Add(new PresentRecord {
					id = r.nextPresentId++, description = "Welcome to the city!",
					rewardType = "GOLD", amount = WELCOME_GOLD, createdAt = DateTime.UtcNow,
				});
			});
			var tree = SignIn(call, player);
			var login = LoginTree(server, player);
			login["uh"] = tree["uh"];
			return login;
		}

		static object Login(GameServer server, Call call) {
			var player = call.Player();
			RoomEndpoints.Home(player);
			RoomEndpoints.OwnerLogin(server, player);
			var lastLogin = player.lastLoginAt;
			server.records.Update(player, r => {
				if (r.lastLoginAt.Date != DateTime.UtcNow.Date) r.loginDays++;
				r.previousLoginAt = r.lastLoginAt;
				r.lastLoginAt = DateTime.UtcNow;
			});
			call.headers[President.Networking.HTTP.TOKEN_HEADER] = player.token;
			call.headers[President.Networking.HTTP.SESSION_HEADER] = Protocol.NewSecret();
			var tree = LoginTree(server, player);
			// Attacked since the last login: the client shows the attack log (REQUEST_SHOW_ATTACK_LOG).
			var events = new List<object>();
			if (player.attacked.Any(a => a.time > lastLogin)) events.Add(1L);
			// A week's ranking closed since the last login: the client shows its result (REQUEST_SHOW_RANKING).
			if (lastLogin != default && WeekStart(lastLogin) < WeekStart(DateTime.UtcNow)) events.Add(2L);
			if (events.Count > 0) tree["loginEvents"] = events;
			return tree;
		}

		// The Monday a ranking week starts on.
		public static DateTime WeekStart(DateTime time) {
			return time.Date.AddDays(-(((int)time.DayOfWeek + 6) % 7));
		}

		// The token and a new session in the headers, the key in the answer (AdvancedLoginResponse); no player: the
		// error the game shows.
		static Dictionary<string, object> SignIn(Call call, PlayerRecord player) {
			if (player == null) throw new CallError(ErrorType.WARNING, "No account is registered with these details.");
			call.headers[President.Networking.HTTP.TOKEN_HEADER] = player.token;
			call.headers[President.Networking.HTTP.SESSION_HEADER] = Protocol.NewSecret();
			return PlainTree.Dic("uh", player.key);
		}

		// The account a request names: its key, else its name (Facebook's has no key), else its id.
		static string AccountId(Call call) {
			return new[] { "accountKey", "account", "accountId" }.Select(call.Str).FirstOrDefault(id => !string.IsNullOrEmpty(id));
		}

		// The record that linked the service's account, or null.
		static PlayerRecord Linked(GameServer server, string service, string id) {
			string linked;
			return id == null ? null : server.records.All().FirstOrDefault(r => r.accounts.TryGetValue(service, out linked) && linked == id);
		}

		static PlayerRecord ByEmail(GameServer server, string email) {
			return string.IsNullOrEmpty(email) ? null : server.records.All().FirstOrDefault(r => string.Equals(r.email, email.Trim(), StringComparison.OrdinalIgnoreCase));
		}

		// SingleLoginModel: the template of Data/login.json with the player's user and city.
		public static Dictionary<string, object> LoginTree(GameServer server, PlayerRecord player) {
			var tree = (Dictionary<string, object>)server.data.Template("login");
			var city = City(player);
			tree["areas"] = city["areas"];
			tree["buildings"] = city["buildings"];
			tree["user"] = UserTree(player);
			tree["version"] = (long)player.version;
			tree["totalPlayDayCount"] = (long)player.loginDays;
			ProgressEndpoints.Login(server, player, tree);
			tree["notice"] = (long)player.presents.Count;
			var setting = (Dictionary<string, object>)tree["setting"];
			setting["inviteCode"] = InviteCode(player);
			setting["language"] = player.language ?? "en";
			SettingEndpoints.Setting(player, setting);
			return tree;
		}

		// The player's city, each area and building marked as the player's.
		public static Dictionary<string, object> City(PlayerRecord player) {
			var city = (Dictionary<string, object>)PlainTree.FromNode(player.city);
			foreach (var list in new[] { "areas", "buildings" }) {
				foreach (Dictionary<string, object> item in (List<object>)city[list]) item["userId"] = (long)player.userId;
			}
			return city;
		}

		// UserModel.
		public static Dictionary<string, object> UserTree(PlayerRecord player) {
			var city = City(player);
			var firstArea = ((List<object>)city["areas"]).Cast<Dictionary<string, object>>().FirstOrDefault();
			var user = PlainTree.Dic(
				"id", (long)player.userId,
				"name", player.name,
				"companyId", (long)player.companyId,
				"levelId", (long)player.levelId,
				"gold", (long)player.gold,
				"coin", (long)player.coin,
				"point", (long)player.point,
				"items", player.items.Select(i => (object)PlainTree.Dic("itemId", (long)i.itemId, "count", (long)i.count)).ToList(),
				"attackerItems", player.attackers.Select(i => (object)PlainTree.Dic("itemId", (long)i.itemId, "count", (long)i.count)).ToList(),
				"birth", Birth(player),
				"capacity", Capacity(player),
				"storages", PlainTree.FromNode(player.storages),
				"rating", PlainTree.Dic("id", 1L, "point", (long)player.point),
				"passport", Passport(player));
			if (firstArea != null) {
				user["areaId"] = firstArea["areaId"];
				user["currentArea"] = firstArea["hash"];
			}
			return user;
		}

		// StorageCapacityModel: storage room for buildings and items, and what a further 10 places cost in gold.
		static Dictionary<string, object> Capacity(PlayerRecord player) {
			return PlainTree.Dic("building", (long)player.buildingCapacity, "buildingCost", (long)STORAGE_COST, "buildingExtend", (long)STORAGE_EXTEND, "buildingMax", (long)BUILDING_STORAGE_MAX,
				"item", (long)player.itemCapacity, "itemCost", (long)STORAGE_COST, "itemExtend", (long)STORAGE_EXTEND, "itemMax", (long)ITEM_STORAGE_MAX);
		}

		// More storage room (StorageCapacityResponseModel). The client takes the gold from its own count, as it
		// does for what it spends in the city, so the record's gold is only checked.
		static object AddCapacity(GameServer server, Call call, bool building) {
			var player = call.Player();
			if (player.gold < STORAGE_COST) throw new CallError(ErrorType.WARNING, "Not enough gold.");
			if ((building ? player.buildingCapacity : player.itemCapacity) + STORAGE_EXTEND > (building ? BUILDING_STORAGE_MAX : ITEM_STORAGE_MAX)) {
				throw new CallError(ErrorType.WARNING, "The storage cannot grow any more.");
			}
			server.records.Update(player, r => {
				if (building) r.buildingCapacity += STORAGE_EXTEND;
				else r.itemCapacity += STORAGE_EXTEND;
				r.log.Add(new LogEntry { time = DateTime.UtcNow, path = call.entry.path, data = JsonValue.Create(STORAGE_EXTEND) });
			});
			return PlainTree.Dic("capacity", Capacity(player));
		}

		// BirthModel: the month of birth, once given; purchases are open to every age here.
		static Dictionary<string, object> Birth(PlayerRecord player) {
			return player.birthday.HasValue ? PlainTree.Dic("birthday", PlainTree.UnixSeconds(player.birthday.Value), "canPurchase", true) : PlainTree.Dic();
		}

		// PassportModel.
		public static Dictionary<string, object> Passport(PlayerRecord player) {
			return PlainTree.Dic("isSetPassport", player.isSetPassport, "passportId", (long)player.passportId,
				"clothVariationNum", (long)player.clothVariationNum, "skinVariationNum", (long)player.skinVariationNum);
		}

		public static string InviteCode(PlayerRecord player) {
			// Ten digits: the friend search takes the code as ten digits.
			return (1000000000L + player.userId).ToString();
		}

		// --- the player's city ---

		// LoginBonusModel for the first login of the day (the bonus in coins goes to the record), else
		// nothing.
		static object LoginBonus(GameServer server, Call call) {
			var player = call.Player();
			var today = DateTime.UtcNow.ToString("yyyy-MM-dd");
			if (player.lastLoginBonusDay == today) return null;
			int day = 0;
			server.records.Update(player, r => {
				r.lastLoginBonusDay = today;
				day = (r.loginDays - 1) % 7 + 1;
				// The day's reward goes to the present box (the client counts it as a notice).
				r.presents.Add(new PresentRecord {
					id = r.nextPresentId++, description = "Login bonus, day " + day + ".",
					rewardType = "COIN", amount = LOGIN_BONUS_COIN * day, createdAt = DateTime.UtcNow,
				});
			});
			var bonusList = Enumerable.Range(1, 7).Select(d => (object)PlainTree.Dic(
				"rare", d == 7 ? 1L : 0L,
				"reward", PlainTree.Dic("type", "COIN", "value", (long)(LOGIN_BONUS_COIN * d)))).ToList();
			return PlainTree.Dic(
				"round", (long)((player.loginDays - 1) / 7 + 1),
				"i", (long)day,
				"bonus", bonusList[day - 1],
				"bonusList", bonusList);
		}

		// Sets the city's buildings to the layout posted (hash, buildingId, level, x, y, rotation).
		static object LayoutUpdate(GameServer server, Call call) {
			var player = call.Player();
			var posted = (List<object>)call.Tree("buildingList") ?? new List<object>();
			server.records.Update(player, r => {
				var buildings = new JsonArray();
				foreach (Dictionary<string, object> b in posted) {
					buildings.Add(new JsonObject {
						["hash"] = PlainTree.Str(b["hash"]),
						["buildingId"] = PlainTree.Long(b["buildingId"]),
						["level"] = PlainTree.Long(b["level"]),
						["x"] = PlainTree.Long(b["x"]),
						["y"] = PlainTree.Long(b["y"]),
						["rotation"] = PlainTree.Bool(b["rotation"]),
					});
				}
				r.city["buildings"] = buildings;
			});
			return PlainTree.Dic("command", 0L);
		}

		// Actions are accepted and kept in the record's log; of the record, they change only the player's progress
		// (ProgressEndpoints.Apply).
		static object Execute(GameServer server, Call call) {
			var player = call.Player();
			var posted = call.Tree("data");
			if (RoomEndpoints.Execute(server, call, posted)) return PlainTree.Dic();
			server.records.Update(player, r => {
				r.version++;
				r.log.Add(new LogEntry { time = DateTime.UtcNow, path = call.entry.path, data = JsonNode.Parse(PlainTree.ToJson(posted)) });
				ProgressEndpoints.Apply(r, posted);
			});
			EconomyEndpoints.Reply(server, call, posted);
			ProgressEndpoints.Reply(call, posted);
			return PlainTree.Dic();
		}

		// CityLogModel: the latest entries of the record's log.
		static object CityLog(PlayerRecord player) {
			var logs = player.log.AsEnumerable().Reverse().Take(20).Select(entry => (object)PlainTree.Dic(
				"message", Describe(entry),
				"actionTime", PlainTree.UnixSeconds(entry.time),
				"timeColorTag", "")).ToList();
			return PlainTree.Dic("logs", logs);
		}

		static string Describe(LogEntry entry) {
			switch (entry.path) {
			case "/ajax/gacha/drow-building": return "A building was drawn from the gacha.";
			case "/ajax/box-gacha/exe": return "A box gacha was drawn.";
			case "/ajax/gold/coin": return "Coins were bought with gold.";
			case "/ajax/gold/shield": return "A shield was bought with gold.";
			default:
				var actions = entry.data is JsonObject obj && obj["actions"] is JsonArray list ? list.Count : 0;
				return actions + " actions were carried out in the city.";
			}
		}

		// --- event shop ---

		// One event of the group's store categories, selling one of each of their buildings.
		static object EventShop(GameServer server, int group) {
			var categories = new HashSet<long>(server.data.Rows("store-category").Cast<Dictionary<string, object>>()
				.Where(c => PlainTree.Long(c["storeCategoryGroupId"]) == group).Select(c => PlainTree.Long(c["id"])));
			var goods = server.data.Rows("store-building").Cast<Dictionary<string, object>>()
				.Where(b => categories.Contains(PlainTree.Long(b["storeCategoryId"])))
				.Select(b => (object)PlainTree.Dic("storeBuildingId", b["id"], "quantity", 1L, "openConditionText", "")).ToList();
			if (goods.Count == 0) return new List<object>();
			return new List<object> { PlainTree.Dic("announcementImageName", "", "announcementUrl", "", "titleImageName", "", "goods", goods) };
		}

		// --- gold ---

		// The row (of store-coin or store-shield) the player buys: its gold leaves the record and what it gives
		// comes in; too little gold is a WARNING.
		static Dictionary<string, object> SpendGold(GameServer server, Call call, string table, Action<PlayerRecord, Dictionary<string, object>> give) {
			var player = call.Player();
			var id = call.Int("id");
			var row = server.data.Rows(table).Cast<Dictionary<string, object>>().FirstOrDefault(x => PlainTree.Long(x["id"]) == id);
			if (row == null) throw new CallError(ErrorType.WARNING, "There is no such item.");
			var gold = (int)PlainTree.Long(row["gold"]);
			if (player.gold < gold) throw new CallError(ErrorType.WARNING, "Not enough gold.");
			server.records.Update(player, r => {
				r.gold -= gold;
				give(r, row);
				r.log.Add(new LogEntry { time = DateTime.UtcNow, path = call.entry.path, data = JsonValue.Create(id) });
			});
			return row;
		}

		// --- gacha ---

		// A row of the building table that storage holds, drawn with System.Random.
		static Dictionary<string, object> DrawBuilding(GameServer server) {
			var rows = BuildableRows(server);
			if (rows.Count == 0) throw new CallError(ErrorType.WARNING, "There is nothing to draw.");
			lock (server.random) return (Dictionary<string, object>)PlainTree.Copy(rows[server.random.Next(rows.Count)]);
		}

		static List<Dictionary<string, object>> BuildableRows(GameServer server) {
			var storable = new HashSet<long>(server.data.Rows("building-type").Cast<Dictionary<string, object>>()
				.Where(t => PlainTree.Bool(t.GetValueOrDefault("storable"))).Select(t => PlainTree.Long(t["id"])));
			return server.data.Rows("building").Cast<Dictionary<string, object>>().Where(b => storable.Contains(PlainTree.Long(b["buildingTypeId"]))).ToList();
		}

		const long BOX_GACHA_ID = 1;
		const long BOX_GACHA_GOLD = 10;

		static List<object> GachaItems(GameServer server) {
			return BuildableRows(server).Select(b => (object)PlainTree.Dic(
				"gachaId", BOX_GACHA_ID, "buildingId", b["id"], "count", 1L, "rarityType", 1L, "rate", 1L, "maxRate", 1L)).ToList();
		}

		// GachaListModel: one box gacha of every building that can be drawn.
		static object GachaList(GameServer server) {
			var gacha = PlainTree.Dic(
				"id", BOX_GACHA_ID,
				"name", "City Box",
				"description", "A building of the city, drawn at random.",
				"needGold", BOX_GACHA_GOLD,
				"num", 1L,
				"execButtonImg", "",
				"bannerImg", "",
				"startDateTime", PlainTree.UnixSeconds(DateTime.UtcNow.Date.AddDays(-1)),
				"endDateTime", PlainTree.UnixSeconds(DateTime.UtcNow.Date.AddYears(1)),
				"gachaItems", GachaItems(server),
				// The items in one set, on the wheel as long as the gacha runs.
				"gachaItemSets", new List<object> { PlainTree.Dic("id", 1L, "name", "City Box", "fileName", "", "description", "",
					"items", GachaItems(server),
					"startAt", PlainTree.UnixSeconds(DateTime.UtcNow.Date.AddDays(-1)), "endAt", PlainTree.UnixSeconds(DateTime.UtcNow.Date.AddYears(1))) },
				"gachaAds", new List<object>(),
				"alreadyGotBuildingIds", new List<object>());
			return PlainTree.Dic("gachaMasterList", new List<object> { gacha });
		}

		// GachaDrawModel: one building drawn with System.Random; the gold it costs leaves the record, the building goes
		// into the record's storage.
		static object GachaDraw(GameServer server, Call call) {
			var player = call.Player();
			var cost = call.Has("needGold") ? call.Int("needGold") : (int)BOX_GACHA_GOLD;
			if (player.gold < cost) throw new CallError(ErrorType.WARNING, "Not enough gold.");
			var items = GachaItems(server);
			object drawn;
			lock (server.random) drawn = items[server.random.Next(items.Count)];
			server.records.Update(player, r => {
				r.gold -= cost;
				var buildingId = PlainTree.Long(((Dictionary<string, object>)drawn)["buildingId"]);
				var stored = r.storages.FirstOrDefault(b => (long)b["buildingId"] == buildingId && (long)b["level"] == 1);
				if (stored != null) stored["count"] = (long)stored["count"] + 1;
				else r.storages.Add(new JsonObject { ["buildingId"] = buildingId, ["level"] = 1L, ["count"] = 1L });
				r.log.Add(new LogEntry { time = DateTime.UtcNow, path = call.entry.path, data = JsonNode.Parse(PlainTree.ToJson(drawn)) });
			});
			return PlainTree.Dic("buildingGachaItem", new List<object> { drawn }, "isPresent", false, "list", GachaList(server));
		}
	}
}
