// Stand-in for Unity's PlayerPrefs: a typed key-value store kept in PlayerPrefs.txt under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		static readonly object s_lock = new object();
		static Dictionary<string, object> s_values;
		static string s_file;

		// Loads the file on first use, and again whenever the data folder has changed.
		static Dictionary<string, object> Values() {
			var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (s_values != null && s_file == file) return s_values;
			s_file = file;
			s_values = new Dictionary<string, object>();
			if (File.Exists(file)) {
				// One entry a line: type letter (s or i), key and value, tab-separated and escaped.
				foreach (var line in File.ReadAllLines(file, Encoding.UTF8)) {
					var parts = line.Split('\t');
					if (parts.Length != 3) continue;
					var key = Unescape(parts[1]);
					var value = Unescape(parts[2]);
					switch (parts[0]) {
						case "s": s_values[key] = value; break;
						case "i": s_values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
					}
				}
			}
			return s_values;
		}

		static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s) {
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				var c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		// Writes the whole store to a temporary file, then moves it into place.
		static void Write() {
			var sb = new StringBuilder();
			foreach (var pair in Values()) {
				string type, text;
				if (pair.Value is int i) { type = "i"; text = i.ToString(CultureInfo.InvariantCulture); }
				else { type = "s"; text = (string)pair.Value; }
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			var tmp = s_file + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, s_file, true);
		}

		// Every change is written at once, so nothing is lost if the run ends without Save.
		static void Set(string key, object value) {
			lock (s_lock) {
				Values()[key] = value;
				Write();
			}
		}

		static T Get<T>(string key, T defaultValue) {
			lock (s_lock) {
				object value;
				return Values().TryGetValue(key, out value) && value is T t ? t : defaultValue;
			}
		}

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static void SetInt(string key, int value) { Set(key, value); }

		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }

		public static bool HasKey(string key) {
			lock (s_lock) return Values().ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			lock (s_lock) {
				if (Values().Remove(key)) Write();
			}
		}

		public static void Save() {
			lock (s_lock) Write();
		}
	}
}
