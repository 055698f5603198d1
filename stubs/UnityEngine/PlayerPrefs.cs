// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, in memory and saved as JSON under Application.persistentDataPath. Not the real engine; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string message) : base(message) { }
	}

	public static class PlayerPrefs
	{
		// null until first use after start or Host.Reset; then read from the file.
		static Dictionary<string, object> values;
		static readonly object gate = new object();

		internal static void ResetMemory() { lock (gate) values = null; }
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) values = ReadFile();
				return values;
			}
		}

		static Dictionary<string, object> ReadFile()
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			// Unity keeps prefs in a platform store such as the Windows registry. This stub reads
			// one JSON file of int, float and string groups instead. A missing file gives an empty
			// set, and an unreadable one does too, with a warning.
			try
			{
				if (!File.Exists(FilePath)) return d;
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				{
					foreach (JsonProperty kind in doc.RootElement.EnumerateObject())
						foreach (JsonProperty p in kind.Value.EnumerateObject())
						{
							if (kind.Name == "int") d[p.Name] = p.Value.GetInt32();
							else if (kind.Name == "float") d[p.Name] = p.Value.GetSingle();
							else if (kind.Name == "string") d[p.Name] = p.Value.GetString();
						}
				}
			}
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
			return d;
		}

		public static void Save()
		{
			lock (gate)
			{
				if (values == null) return;   // nothing read or changed since start
				Dictionary<string, Dictionary<string, object>> byKind = new Dictionary<string, Dictionary<string, object>>
				{
					{ "int", new Dictionary<string, object>() }, { "float", new Dictionary<string, object>() }, { "string", new Dictionary<string, object>() }
				};
				foreach (KeyValuePair<string, object> kv in values)
					byKind[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = kv.Value;
				File.WriteAllText(FilePath, JsonSerializer.Serialize(byKind, new JsonSerializerOptions { WriteIndented = true }));
			}
		}

		static object Get(string key) { lock (gate) { object v; return Values.TryGetValue(key, out v) ? v : null; } }
		static void Set(string key, object v) { lock (gate) Values[key] = v; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v = Get(key); return v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v = Get(key); return v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Get(key) != null; }
		public static void DeleteKey(string key) { lock (gate) Values.Remove(key); }
		public static void DeleteAll() { lock (gate) Values.Clear(); }
	}
}
