// Stand-in for NGUI (UI toolkit): Localization reads the game's Localization.csv (KEY,English,Spanish,Portuguese) from Resources; UILocalize shows a key's text. Not the real library; see README.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	const string LanguageKey = "Language";

	static string[] languages;
	static Dictionary<string, string[]> table;

	public static string[] knownLanguages { get { Load(); return languages; } }

	public static string language
	{
		get
		{
			// Kept in PlayerPrefs only, so a reset of the host resets it too.
			Load();
			string saved = PlayerPrefs.GetString(LanguageKey, languages.Length > 0 ? languages[0] : "English");
			return Array.IndexOf(languages, saved) >= 0 || languages.Length == 0 ? saved : languages[0];
		}
		set
		{
			Load();
			if (languages.Length > 0 && Array.IndexOf(languages, value) < 0)
			{
				Debug.LogWarning("Localization: unknown language " + value);
				return;
			}
			PlayerPrefs.SetString(LanguageKey, value);
			// Only UILocalize components are refreshed here. NGUI broadcasts OnLocalize under each
			// UIRoot, so other receivers of that message also run there.
			foreach (UILocalize loc in UnityEngine.Object.FindObjectsOfType<UILocalize>()) loc.OnLocalize();
		}
	}

	public static bool Exists(string key) { Load(); return key != null && table.ContainsKey(key); }

	/// <summary>The key's text in the current language, or the key itself when there is none.</summary>
	public static string Get(string key)
	{
		if (key == null) return null;
		Load();
		string[] row;
		int column = Array.IndexOf(languages, language);
		if (table.TryGetValue(key, out row) && column >= 0 && column < row.Length && !string.IsNullOrEmpty(row[column]))
			return row[column];
		return key;
	}

	static void Load()
	{
		if (table != null) return;
		table = new Dictionary<string, string[]>();
		languages = new string[0];
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("Localization: no Localization.csv in Resources");
			return;
		}
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		List<string> header = rows[0];
		languages = header.GetRange(1, header.Count - 1).ToArray();
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
			string[] values = new string[languages.Length];
			for (int c = 0; c < languages.Length; c++)
				values[c] = c + 1 < row.Count ? row[c + 1].Replace("\\n", "\n") : "";
			table[row[0]] = values;
		}
	}

	/// <summary>Comma-separated rows; a quoted field may hold commas, line breaks and doubled quotes.</summary>
	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool any = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				}
				else field.Append(c);
				continue;
			}
			if (c == '"') { quoted = true; any = true; }
			else if (c == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
			else if (c == '\r') { }
			else if (c == '\n')
			{
				if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
				row = new List<string>();
				field.Clear();
				any = false;
			}
			else { field.Append(c); any = true; }
		}
		if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
		return rows;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	bool started;

	public string value
	{
		set
		{
			UILabel label = GetComponent<UILabel>();
			// NGUI's UILocalize gives a UIInput's default text the value when the label belongs to
			// that input, but this always sets the label text.
			if (label != null) { label.text = value; return; }
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	void OnEnable() { if (started) OnLocalize(); }

	void Start()
	{
		started = true;
		OnLocalize();
	}

	internal void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null) key = label.text;
		}
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}
}
