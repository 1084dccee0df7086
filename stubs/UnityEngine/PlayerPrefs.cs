// Stand-in for Unity (UnityEngine): PlayerPrefs kept in a plain text file (one "type<TAB>key<TAB>value" a line)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string path;

		public static int GetInt (string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static int GetInt (string key) { return GetInt(key, 0); }
		public static float GetFloat (string key, float defaultValue) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static float GetFloat (string key) { return GetFloat(key, 0f); }
		public static string GetString (string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static string GetString (string key) { return GetString(key, ""); }
		public static bool HasKey (string key) { return Prefs.ContainsKey(key); }

		/// <summary>
		/// Each setter here rewrites the whole file at once. Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		public static void SetInt (string key, int value) { Prefs[key] = value; Save(); }
		public static void SetFloat (string key, float value) { Prefs[key] = value; Save(); }
		public static void SetString (string key, string value) { Prefs[key] = value ?? ""; Save(); }
		public static void DeleteKey (string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll () { Prefs.Clear(); Save(); }

		public static void Save () {
			List<string> keys = new List<string>(Prefs.Keys);
			keys.Sort(StringComparer.Ordinal);
			StringBuilder sb = new StringBuilder();
			foreach (string key in keys) {
				object v = prefs[key];
				string type = v is int ? "int" : v is float ? "float" : "string";
				string value = v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : v is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)v;
				sb.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			string dir = Path.GetDirectoryName(path);
			if (dir.Length > 0) Directory.CreateDirectory(dir);
			File.WriteAllText(path, sb.ToString());
		}

		public static void Reload () {
			// The file is the one named by CAREER_SHOOTOUT_PREFS, or playerprefs.txt in the
			// working directory. Unity uses its own storage for each platform.
			string env = Environment.GetEnvironmentVariable("CAREER_SHOOTOUT_PREFS");
			path = Path.GetFullPath(string.IsNullOrEmpty(env) ? "playerprefs.txt" : env);
			prefs = new Dictionary<string, object>();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				if (parts[0] == "int") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "float") prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else prefs[key] = value;
			}
		}

		static Dictionary<string, object> Prefs {
			get {
				if (prefs == null) Reload();
				return prefs;
			}
		}

		static string Escape (string s) {
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape (string s) {
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
