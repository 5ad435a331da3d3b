// Part of the stand-in of the game's server (see GameServer.cs).
// The data the game loads, from the plain files under Data/:
//  - Data/defs/<name>.json: the rows of each data table the client's DefTypes lists (a table without a file
//    is empty), served at /ajax/defs/<name> as Base64(AES(default key, zlib(msgpack {"response": rows}))) and
//    listed with their versions by /ajax/defs/index;
//  - Data/bundles.json: the asset bundles by directory and name, each a list of entries (see the engine
//    stand-in's AssetBundle for the plain form), served at /assets/4.5/a/<directory>/<name> encrypted with the
//    asset key and compressed, with an index bundle per directory at /assets/4.5/a/index/<directory>. An entry
//    is a name (blank contents), {"name", "text"} or {"name", "asset": {"type", "fields"}} (a ".asset" entry).
//    The bundle named "*" is the one served for any other name of its directory (the sprites of every
//    building, ...); it is not in the index.
// A file's version is the minute it was last written (counted from 2020), so an edited file is newer to the
// client's cache. Every table is read with the game's own types when the server starts: a row the client
// could not read stops the start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using President;
using President.App;
using UnityEngine;

namespace ServerStandIn {
	sealed class GameData {
		public const string DEF_DIRECTORY = "Def";
		const string ANY = "*";
		static readonly DateTime s_epoch = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		sealed class Table {
			public string name;
			public Type rowType;
			public List<object> rows;
			public int version;
		}

		readonly string m_folder;
		readonly Dictionary<string, Table> m_tables = new Dictionary<string, Table>();
		readonly List<Type> m_loadedRowTypes = new List<Type>();
		// directory -> bundle name -> entries (name -> bytes)
		readonly Dictionary<string, Dictionary<string, List<KeyValuePair<string, byte[]>>>> m_bundles = new Dictionary<string, Dictionary<string, List<KeyValuePair<string, byte[]>>>>();
		int m_bundleVersion;

		public GameData(string folder) {
			m_folder = folder;
			LoadTables();
			LoadBundles();
		}

		public string folder { get { return m_folder; } }

		// The tables' rows as plain trees, for the endpoints that answer from them.
		public List<object> Rows(string table) {
			Table t;
			return m_tables.TryGetValue(table, out t) ? t.rows : new List<object>();
		}

		public object Template(string name) {
			return PlainTree.ReadFile(Path.Combine(m_folder, name + ".json"));
		}

		void LoadTables() {
			var defFolder = Path.Combine(m_folder, "defs");
			foreach (var master in DefTypes.GetRemoteMasters()) {
				var name = (string)master.GetType().GetField("url").GetValue(master);
				var path = Path.Combine(defFolder, name + ".json");
				var table = new Table { name = name, rowType = master.type, rows = new List<object>(), version = 1 };
				if (File.Exists(path)) {
					table.rows = (List<object>)PlainTree.ReadFile(path);
					table.version = Version(path);
					object rows;
					try {
						rows = PlainTree.Read(master.listType, table.rows);
					} catch (Exception e) {
						throw new InvalidDataException("Data/defs/" + name + ".json does not read as " + master.type.Name + ": " + e.Message, e);
					}
					// The game's reader resolves def references when it checks an answer (a building's
					// BuildingDef, ...), so the rows go into the game's own tables, as the client's DefManager
					// puts them there; a client in the same process loads the same rows.
					master.type.GetMethod("Load", BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static).Invoke(null, new[] { rows });
					m_loadedRowTypes.Add(master.type);
				}
				m_tables[name] = table;
			}
		}

		// Empties the game's tables this server filled (when it stops).
		public void UnloadTables() {
			foreach (var type in m_loadedRowTypes) {
				type.GetMethod("Unload", BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
			}
			m_loadedRowTypes.Clear();
		}

		static int Version(string path) {
			return Math.Max(1, (int)(File.GetLastWriteTimeUtc(path) - s_epoch).TotalMinutes);
		}

		public bool HasTable(string name) {
			return m_tables.ContainsKey(name);
		}

		// The body of /ajax/defs/<name>.
		public string TableBody(string name) {
			var response = new Dictionary<string, object> { { "response", m_tables[name].rows } };
			return Cipher.EncryptRJ128ByteToString(Cipher.DEFAULT_NETWORKHASH, Cipher.DEFAULT_IV_128, Protocol.Zlib(MsgPack.MsgPack.Serialize(response)));
		}

		// DefIndex.Response: {"entries": {name: version}}.
		public object DefIndex() {
			var entries = new Dictionary<string, object>();
			foreach (var table in m_tables.Values) entries[table.name] = (long)table.version;
			return PlainTree.Dic("entries", entries);
		}

		// The envelope's "assetVersion": the version of each directory's index.
		public List<AssetVersionInfo> AssetVersions() {
			var list = new List<object> { PlainTree.Dic("name", DEF_DIRECTORY, "version", (long)m_tables.Values.Max(t => t.version)) };
			foreach (var directory in m_bundles.Keys) list.Add(PlainTree.Dic("name", directory, "version", (long)m_bundleVersion));
			return (List<AssetVersionInfo>)PlainTree.Read(typeof(List<AssetVersionInfo>), list);
		}

		void LoadBundles() {
			var path = Path.Combine(m_folder, "bundles.json");
			m_bundleVersion = Version(path);
			var directories = (Dictionary<string, object>)PlainTree.ReadFile(path);
			foreach (var directory in directories) {
				var bundles = new Dictionary<string, List<KeyValuePair<string, byte[]>>>();
				foreach (var bundle in (Dictionary<string, object>)directory.Value) {
					var entries = new List<KeyValuePair<string, byte[]>>();
					foreach (var entry in (List<object>)bundle.Value) {
						var described = entry as Dictionary<string, object>;
						var name = described != null ? (string)described["name"] : (string)entry;
						var text = described == null ? "" :
							described.ContainsKey("asset") ? PlainTree.ToJson(described["asset"]) :
							described.ContainsKey("text") ? (string)described["text"] : "";
						entries.Add(new KeyValuePair<string, byte[]>(name, Encoding.UTF8.GetBytes(text)));
					}
					bundles[bundle.Key] = entries;
				}
				m_bundles[directory.Key] = bundles;
			}
		}

		// The file at /assets/4.5/a/<partialPath>, as the client's AssetHolder reads it; null when there is none.
		public byte[] AssetFile(string partialPath) {
			const string indexPrefix = AssetLocation.INDEX_DIRECTORY + "/";
			if (partialPath.StartsWith(indexPrefix)) {
				var directory = partialPath.Substring(indexPrefix.Length);
				return m_bundles.ContainsKey(directory) ? Seal(AssetBundle.Build(new[] { IndexEntry(directory) })) : null;
			}
			int slash = partialPath.LastIndexOf('/');
			if (slash < 0) return null;
			Dictionary<string, List<KeyValuePair<string, byte[]>>> bundles;
			List<KeyValuePair<string, byte[]>> entries;
			if (!m_bundles.TryGetValue(partialPath.Substring(0, slash), out bundles)) return null;
			if (!bundles.TryGetValue(partialPath.Substring(slash + 1), out entries) && !bundles.TryGetValue(ANY, out entries)) return null;
			return Seal(AssetBundle.Build(entries));
		}

		// The index of a directory: a BinaryAsset holding the msgpack of an AssetIndex.
		KeyValuePair<string, byte[]> IndexEntry(string directory) {
			var entries = m_bundles[directory].Keys.Where(name => name != ANY).Select(name => (object)PlainTree.Dic("id", name, "version", (long)m_bundleVersion)).ToList();
			var index = MsgPack.MsgPack.Serialize(PlainTree.Dic("entries", entries));
			var asset = PlainTree.Dic("type", typeof(President.Assets.BinaryAsset).AssemblyQualifiedName, "fields", PlainTree.Dic("m_bytes", Convert.ToBase64String(index)));
			return new KeyValuePair<string, byte[]>("index.asset", Encoding.UTF8.GetBytes(PlainTree.ToJson(asset)));
		}

		static byte[] Seal(byte[] bundle) {
			return Convert.FromBase64String(Cipher.EncryptRJ128ByteToString(Cipher.ASSET_HASH, Cipher.ASSET_IV_128, Protocol.Zlib(bundle)));
		}
	}
}
