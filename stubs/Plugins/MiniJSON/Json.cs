// Stand-in for the MiniJSON plug-in: parses JSON text into Dictionary<string, object>, List<object>, string,
// long (whole numbers), double, bool and null, using System.Text.Json to read it.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		// Null for malformed text, as MiniJSON gives.
		public static object Deserialize(string json) {
			try {
				using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (var p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (var item in e.EnumerateArray()) list.Add(Convert(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l)) return l;
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
