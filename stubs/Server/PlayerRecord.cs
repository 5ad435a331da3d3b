// Part of the stand-in of the game's server (see GameServer.cs).
// The player's record: one JSON file per token in the server's data folder (records/<token>.json).
// It changes only through the endpoints that set it (create, rename, layout update, follow, presents,
// login bonus, gacha); actions posted to */execute are kept in its log and change only the player's progress
// (scenes and missions, ProgressEndpoints.Apply).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ServerStandIn {
	sealed class PlayerRecord {
		public string token { get; set; }
		public string key { get; set; }             // the player's request key ("uh")
		public string deviceId { get; set; }
		public int userId { get; set; }
		public string name { get; set; }
		public int companyId { get; set; }
		public string language { get; set; }
		public int levelId { get; set; } = 1;
		public int coin { get; set; }
		public int gold { get; set; }
		public int point { get; set; }
		public List<ItemCount> items { get; set; } = new List<ItemCount>();
		public List<ItemCount> attackers { get; set; } = new List<ItemCount>();   // attackerItems
		// The city as /users/login returns it: {"areas": [...], "buildings": [...]}.
		public JsonObject city { get; set; }
		public List<PresentRecord> presents { get; set; } = new List<PresentRecord>();
		public int nextPresentId { get; set; } = 1;
		public List<int> follows { get; set; } = new List<int>();
		public List<int> blocks { get; set; } = new List<int>();
		public int good { get; set; }
		public string lastLoginBonusDay { get; set; }
		public int loginDays { get; set; }
		public int version { get; set; }            // the count of action batches received
		public DateTime createdAt { get; set; }
		public DateTime lastLoginAt { get; set; }
		public DateTime previousLoginAt { get; set; }   // the login before the last one
		public List<LogEntry> log { get; set; } = new List<LogEntry>();
		public string transferCode { get; set; }
		// The accounts linked (/registers/create-*-account): the service ("game-center", "google", "facebook") and the
		// account's id; an e-mail account's address and its password's SHA-256 hash (create-bcity-account).
		public Dictionary<string, string> accounts { get; set; } = new Dictionary<string, string>();
		public string email { get; set; }
		public string emailPassword { get; set; }
		// The avatar other players see (PassportModel): the first one until the player sets one.
		public bool isSetPassport { get; set; }
		public int passportId { get; set; } = 1;
		public int clothVariationNum { get; set; }
		public int skinVariationNum { get; set; }
		public List<int> seenPassports { get; set; } = new List<int>();   // the avatars the player has looked at
		public DateTime? birthday { get; set; }     // the month of birth the player gave (the shop asks before a purchase)
		public int buildingCapacity { get; set; } = 20;   // storage room for buildings
		// The buildings in storage that the server gave (a gacha's prize): StorageBuildingModel's buildingId, level, count.
		public JsonArray storages { get; set; } = new JsonArray();
		public int itemCapacity { get; set; } = 50;       // storage room for items
		public List<int> scenes { get; set; } = new List<int>();          // the scenes (tutorials) not finished yet
		public List<MissionRecord> missions { get; set; } = new List<MissionRecord>();
		// The townspeople's messages whose reward the player took (MobMessage_reward), and the picture book's rewards
		// received: a target's id once for each (ProgressEndpoints).
		public List<int> mobMessages { get; set; } = new List<int>();
		public List<int> pictureBookRewards { get; set; } = new List<int>();
		public List<int> finishedScenes { get; set; } = new List<int>();  // the scenes the player completed
		public HuntRecord hunt { get; set; }        // the hunt going on in the player's city (/hunt/create), null when none
		// The troubles the server has in store for the city (HappeningReservedModel, from login.json), and those
		// under way in its buildings (BuildingHappeningModel): a reserve breaks out with Happening_create and ends
		// with Happening_complete.
		public JsonArray reservedHappenings { get; set; } = new JsonArray();
		public JsonArray happenings { get; set; } = new JsonArray();
		// The surprise in the player's city (SurpriseModel, from login.json): its taps counted, "opened" once opened.
		public JsonObject surprise { get; set; }
		// The settings of /user-settings/* (SettingEndpoints); the parental lock's password as a hash, null when off.
		public bool enablePush { get; set; }
		public bool enablePushPvp { get; set; }
		public bool enableInAppNotification { get; set; }
		public string parentalPassword { get; set; }
		// The attacks other players made on this city (the attack log, and the replays it offers).
		public List<AttackRecord> attacked { get; set; } = new List<AttackRecord>();
	}

	// An attack on the player's city: its id (userAttackId), the attacker, when it ended, and the actions done in
	// the city, numbered as the room sent them.
	sealed class AttackRecord {
		public int id { get; set; }
		public int attackerId { get; set; }
		public DateTime time { get; set; }
		public JsonNode actions { get; set; }
	}

	// A mission the player accepted: whether it was finished, and the progress of its conditions as the client
	// last sent it (List<MissionConditionProgressModel>).
	sealed class MissionRecord {
		public int missionId { get; set; }
		public bool started { get; set; }
		public bool finished { get; set; }
		public JsonNode progresses { get; set; }
	}

	// A hunt: the prey is tapped maxCount times; the last tap completes it. The login gives it while it goes on.
	sealed class HuntRecord {
		public int id { get; set; }
		public int maxCount { get; set; }
		public int count { get; set; }
		public bool open { get; set; }              // friends were asked to help (Hunt_send)
	}

	sealed class ItemCount {
		public int itemId { get; set; }
		public int count { get; set; }
		public bool open { get; set; }              // friends were asked to help (Hunt_send)
	}

	sealed class PresentRecord {
		public int id { get; set; }
		public string description { get; set; }
		public string rewardType { get; set; }      // a PresentType name: COIN, GOLD, POINT, ITEM
		public int rewardId { get; set; }
		public int amount { get; set; }
		public DateTime createdAt { get; set; }
	}

	sealed class LogEntry {
		public DateTime time { get; set; }
		public string path { get; set; }
		public JsonNode data { get; set; }          // what was posted, as the game's serializer wrote it
	}

	// Every record, kept in memory and written back to its file after each change.
	sealed class RecordStore {
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { WriteIndented = true };
		// The log keeps the latest entries only, so a long session does not grow the file without end.
		const int MAX_LOG = 200;

		readonly string m_folder;
		readonly object m_lock = new object();
		readonly Dictionary<string, PlayerRecord> m_byToken = new Dictionary<string, PlayerRecord>();

		public RecordStore(string dataFolder) {
			m_folder = Path.Combine(dataFolder, "records");
			Directory.CreateDirectory(m_folder);
			foreach (var file in Directory.GetFiles(m_folder, "*.json")) {
				var record = JsonSerializer.Deserialize<PlayerRecord>(File.ReadAllText(file), s_options);
				if (record != null && IsToken(record.token)) m_byToken[record.token] = record;
			}
		}

		public object syncRoot { get { return m_lock; } }

		public PlayerRecord ByToken(string token) {
			lock (m_lock) {
				PlayerRecord record;
				return token != null && m_byToken.TryGetValue(token, out record) ? record : null;
			}
		}

		public PlayerRecord ById(int userId) {
			lock (m_lock) return m_byToken.Values.FirstOrDefault(r => r.userId == userId);
		}

		public List<PlayerRecord> All() {
			lock (m_lock) return m_byToken.Values.OrderBy(r => r.userId).ToList();
		}

		public PlayerRecord Create(Action<PlayerRecord> fill) {
			lock (m_lock) {
				var record = new PlayerRecord {
					token = Protocol.NewSecret(24),
					key = Protocol.NewSecret(),
					userId = m_byToken.Count == 0 ? 1 : m_byToken.Values.Max(r => r.userId) + 1,
					createdAt = DateTime.UtcNow,
				};
				fill(record);
				m_byToken[record.token] = record;
				Save(record);
				return record;
			}
		}

		// Applies change to the record under the store's lock and writes the file.
		public void Update(PlayerRecord record, Action<PlayerRecord> change) {
			lock (m_lock) {
				change(record);
				if (record.log.Count > MAX_LOG) record.log.RemoveRange(0, record.log.Count - MAX_LOG);
				Save(record);
			}
		}

		void Save(PlayerRecord record) {
			var path = Path.Combine(m_folder, record.token + ".json");
			File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(record, s_options));
			File.Move(path + ".tmp", path, true);
		}

		// Tokens are this server's own hex strings; anything else never names a file.
		public static bool IsToken(string token) {
			return !string.IsNullOrEmpty(token) && token.Length <= 64 && token.All(Uri.IsHexDigit);
		}
	}
}
