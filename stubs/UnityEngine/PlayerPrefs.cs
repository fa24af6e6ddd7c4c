// Part of the engine stand-in (UnityEngine): saved preferences, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		static readonly object s_Lock = new object ();
		static Dictionary<string, object> s_Values;
		static bool s_Changed;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// One entry a line: type letter (i, f, s), tab, key, tab, value; keys and strings escaped.
		static Dictionary<string, object> Values {
			get {
				if (s_Values != null)
					return s_Values;
				s_Values = new Dictionary<string, object> ();
				if (File.Exists (FilePath)) {
					foreach (string line in File.ReadAllLines (FilePath, Encoding.UTF8)) {
						string[] parts = line.Split ('\t');
						if (parts.Length != 3)
							continue;
						string key = Unescape (parts[1]);
						if (parts[0] == "i")
							s_Values[key] = int.Parse (parts[2], CultureInfo.InvariantCulture);
						else if (parts[0] == "f")
							s_Values[key] = float.Parse (parts[2], CultureInfo.InvariantCulture);
						else
							s_Values[key] = Unescape (parts[2]);
					}
				}
				return s_Values;
			}
		}

		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetFloat (string key, float value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value ?? ""); }

		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue) { object v = Get (key); return v is int ? (int)v : defaultValue; }
		public static float GetFloat (string key) { return GetFloat (key, 0f); }
		public static float GetFloat (string key, float defaultValue) { object v = Get (key); return v is float ? (float)v : defaultValue; }
		public static string GetString (string key) { return GetString (key, ""); }
		public static string GetString (string key, string defaultValue) { object v = Get (key); return v is string ? (string)v : defaultValue; }

		public static bool HasKey (string key) { lock (s_Lock) return Values.ContainsKey (key); }

		public static void DeleteKey (string key)
		{
			lock (s_Lock)
				s_Changed |= Values.Remove (key);
		}

		public static void Save ()
		{
			lock (s_Lock) {
				StringBuilder sb = new StringBuilder ();
				foreach (KeyValuePair<string, object> kv in Values) {
					string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
					string value = kv.Value is float ? ((float)kv.Value).ToString ("R", CultureInfo.InvariantCulture)
						: kv.Value is int ? ((int)kv.Value).ToString (CultureInfo.InvariantCulture) : Escape ((string)kv.Value);
					sb.Append (type).Append ('\t').Append (Escape (kv.Key)).Append ('\t').Append (value).Append ('\n');
				}
				string tmp = FilePath + ".tmp";
				File.WriteAllText (tmp, sb.ToString (), new UTF8Encoding (false));
				if (File.Exists (FilePath))
					File.Delete (FilePath);
				File.Move (tmp, FilePath);
				s_Changed = false;
			}
		}

		// Called by the frame loop, so that a killed run loses at most one frame of settings.
		internal static void SaveIfChanged ()
		{
			// Unity writes preferences only on Save or when the application quits; this stub also
			// writes them from the frame loop whenever one has changed.
			if (s_Changed)
				Save ();
		}

		static void Set (string key, object value)
		{
			lock (s_Lock) {
				Values[key] = value;
				s_Changed = true;
			}
		}

		static object Get (string key)
		{
			lock (s_Lock) {
				object v;
				return Values.TryGetValue (key, out v) ? v : null;
			}
		}

		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r"); }

		static string Unescape (string s)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 >= s.Length) {
					sb.Append (s[i]);
					continue;
				}
				char c = s[++i];
				sb.Append (c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString ();
		}
	}
}
