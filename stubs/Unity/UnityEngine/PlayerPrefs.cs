// Stand-in for Unity's engine: PlayerPrefs, kept in a text file (env PLAYER_PREFS, default playerprefs.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class PlayerPrefsException : Exception { public PlayerPrefsException(string message) : base(message) { } }

	// File: one entry a line, "key<TAB>type<TAB>value" (type i, f or s); tab, newline and backslash escaped.
	public static class PlayerPrefs {
		static Dictionary<string, KeyValuePair<char, string>> values;
		static string path;

		internal static void Load() {
			values = new Dictionary<string, KeyValuePair<char, string>>();
			path = Environment.GetEnvironmentVariable("PLAYER_PREFS");
			if (string.IsNullOrEmpty(path)) path = "playerprefs.txt";
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] p = line.Split('\t');
				if (p.Length == 3 && p[1].Length == 1) values[Unescape(p[0])] = new KeyValuePair<char, string>(p[1][0], Unescape(p[2]));
			}
		}
		static Dictionary<string, KeyValuePair<char, string>> Values { get { if (values is null) Load(); return values; } }
		/// <summary>
		/// Every Set writes the whole file at once through Save, whereas Unity keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, char type, string value) { Values[key] = new KeyValuePair<char, string>(type, value); Save(); }
		static string Get(string key, char type) {
			KeyValuePair<char, string> v;
			return Values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string s = Get(key, 'i'); return s is null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string s = Get(key, 'f'); return s is null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		/// <summary>
		/// DeleteKey and DeleteAll also write the file at once here, unlike Unity, which holds the
		/// change until Save or quit.
		/// </summary>
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save() {
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in Values)
				sb.Append(Escape(e.Key)).Append('\t').Append(e.Value.Key).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(path, sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
