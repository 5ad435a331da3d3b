// Part of the stand-in of the game's server (see GameServer.cs).
// Every request class of the game (a subclass of President.Networking.Api with an [EntryPoint]) by the
// path it is sent to, with the type its answer is read as.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using President.Networking;

namespace ServerStandIn {
	sealed class ApiEntry {
		public string path;          // "/ajax/users/login"
		public Type apiType;
		public Type responseType;    // the T of Api<T>
		public bool useDefaultKey;   // [UseDefaultKey]: always encrypted with the default key
	}

	static class ApiTable {
		static readonly Dictionary<string, List<ApiEntry>> s_entries = Build();

		// The classes sent to path (a few paths take two: a request and its twin for another sign-in).
		public static List<ApiEntry> Find(string path) {
			List<ApiEntry> entries;
			return s_entries.TryGetValue(path, out entries) ? entries : null;
		}

		static Dictionary<string, List<ApiEntry>> Build() {
			var result = new Dictionary<string, List<ApiEntry>>();
			foreach (var type in typeof(Api).Assembly.GetTypes()) {
				if (type.IsAbstract || !typeof(Api).IsAssignableFrom(type)) continue;
				var entry = (EntryPointAttribute)Attribute.GetCustomAttribute(type, typeof(EntryPointAttribute), true);
				var response = ResponseType(type);
				if (entry == null || response == null) continue;
				List<ApiEntry> entries;
				if (!result.TryGetValue(entry.prefixedPartialUrl, out entries)) result[entry.prefixedPartialUrl] = entries = new List<ApiEntry>();
				entries.Add(new ApiEntry {
					path = entry.prefixedPartialUrl,
					apiType = type,
					responseType = response,
					useDefaultKey = Attribute.GetCustomAttribute(type, typeof(UseDefaultKeyAttribute), true) != null,
				});
			}
			// The class the game names first in its own order comes first, so the choice is stable.
			foreach (var entries in result.Values) entries.Sort((a, b) => string.CompareOrdinal(a.apiType.FullName, b.apiType.FullName));
			return result;
		}

		static Type ResponseType(Type type) {
			for (var t = type; t != null; t = t.BaseType)
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Api<>)) return t.GetGenericArguments()[0];
			return null;
		}

		// "Success with nothing in it" for type T: an empty list, an empty string, zero, or a new
		// object with every field at its default, as a plain tree.
		public static object EmptyTree(Type type) {
			if (type == typeof(string)) return "";
			if (type.IsArray || (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)) return new List<object>();
			if (type.IsEnum) return 0L;
			if (type.IsPrimitive) return type == typeof(bool) ? (object)false : 0L;
			if (type.IsAbstract || type.IsInterface) return null;
			var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null && !type.IsValueType) return null;
			return President.ObjSerializer.Serialize(Activator.CreateInstance(type, true));
		}
	}
}
