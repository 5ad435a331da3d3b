// Part of the stand-in of the game's server (see GameServer.cs).
// Plain trees are what the game's own codec (MsgPack.MsgPack, ObjSerializer) reads and writes:
// Dictionary<string,object>, List<object>, string, long, double, bool and null. The data files and
// the player records are JSON; these helpers turn one into the other and check a tree against a
// game type with the game's own reader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using President;

namespace ServerStandIn {
	static class PlainTree {
		public static object FromJson(string json) {
			return FromNode(JsonNode.Parse(json, documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }));
		}

		public static object ReadFile(string path) {
			return FromJson(File.ReadAllText(path));
		}

		public static object FromNode(JsonNode node) {
			switch (node) {
			case null:
				return null;
			case JsonObject obj:
				var dic = new Dictionary<string, object>();
				foreach (var pair in obj) dic[pair.Key] = FromNode(pair.Value);
				return dic;
			case JsonArray array:
				var list = new List<object>();
				foreach (var item in array) list.Add(FromNode(item));
				return list;
			}
			var element = JsonSerializer.SerializeToElement(node);
			switch (element.ValueKind) {
			case JsonValueKind.String: return element.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Number:
				long l;
				return element.TryGetInt64(out l) ? (object)l : element.GetDouble();
			default: return null;
			}
		}

		public static string ToJson(object tree) {
			return JsonSerializer.Serialize(tree, new JsonSerializerOptions { WriteIndented = true });
		}

		// A deep copy, so a template can be filled without changing it.
		public static object Copy(object tree) {
			switch (tree) {
			case IDictionary<string, object> dic:
				var d = new Dictionary<string, object>();
				foreach (var pair in dic) d[pair.Key] = Copy(pair.Value);
				return d;
			case IList list when !(tree is byte[]):
				var l = new List<object>();
				foreach (var item in list) l.Add(Copy(item));
				return l;
			default:
				return tree;
			}
		}

		// Reads tree as type with the game's reader: the answer the client will read, or an exception
		// saying where the tree does not fit.
		public static object Read(Type type, object tree) {
			return ObjSerializer.DeserializeImpl(null, type, new DeserializationRoot(tree));
		}

		public static Dictionary<string, object> Dic(params object[] pairs) {
			var dic = new Dictionary<string, object>();
			for (int i = 0; i + 1 < pairs.Length; i += 2) dic[(string)pairs[i]] = pairs[i + 1];
			return dic;
		}

		public static long Long(object value, long fallback = 0) {
			if (value == null) return fallback;
			if (value is string s) {
				long parsed;
				return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : fallback;
			}
			if (value is IConvertible) return Convert.ToInt64(value, CultureInfo.InvariantCulture);
			// The game's masked numbers (XorInt, ...) turn into plain numbers through the serializer.
			return Long(ObjSerializer.Serialize(value), fallback);
		}

		public static string Str(object value) {
			return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static bool Bool(object value) {
			if (value is bool b) return b;
			if (value is string s) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
			return Long(value) != 0;
		}

		public static long UnixSeconds(DateTime time) {
			return new DateTimeOffset(time.ToUniversalTime()).ToUnixTimeSeconds();
		}
	}
}
