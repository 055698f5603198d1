// Stand-in for CodeStage Anti-Cheat Toolkit: ObscuredPrefs reads and writes PlayerPrefs under the same keys (no hardening); Obscured types hold their value. Not the real library; see README.
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Values sit in PlayerPrefs as plain entries that PlayerPrefs can read back directly, while
	/// the real ObscuredPrefs stores them encrypted.
	/// </summary>
	public static class ObscuredPrefs
	{
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
		public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }

		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }

		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
		public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }

		/// <summary>Kept as the int 1 or 0.</summary>
		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
		public static bool GetBool(string key, bool defaultValue = false)
		{
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, 0) != 0 : defaultValue;
		}

		/// <summary>Kept as its decimal text, since PlayerPrefs has no long.</summary>
		public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static long GetLong(string key, long defaultValue = 0)
		{
			long v;
			return PlayerPrefs.HasKey(key) && long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
	}

	[Serializable]
	public sealed class ObscuredString
	{
		/// <summary>
		/// The text is held as plain text in memory, while the real ObscuredString keeps it
		/// encrypted.
		/// </summary>
		readonly string value;

		ObscuredString(string value) { this.value = value; }

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value == null ? null : value.value; }

		public override string ToString() { return value; }
		public override bool Equals(object obj)
		{
			ObscuredString o = obj as ObscuredString;
			return o != null ? o.value == value : (obj is string && (string)obj == value);
		}
		public override int GetHashCode() { return value == null ? 0 : value.GetHashCode(); }
	}
}
