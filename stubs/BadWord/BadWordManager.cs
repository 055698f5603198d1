// Stand-in for the Crosstales BadWord filter: words of a short list shipped beside it (BadWord/badwords.txt) are masked with '*'. Not the real library; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Crosstales.BadWord
{
	public static class BadWordManager
	{
		static HashSet<string> words;

		/// <summary>Masks every listed word in the text, whatever its case; the sources (languages) all share the one list.</summary>
		public static string ReplaceAll(string text, string[] sources = null)
		{
			if (string.IsNullOrEmpty(text)) return text;
			Load();
			StringBuilder sb = new StringBuilder(text);
			int i = 0;
			while (i < text.Length)
			{
				if (!char.IsLetterOrDigit(text[i])) { i++; continue; }
				int start = i;
				while (i < text.Length && char.IsLetterOrDigit(text[i])) i++;
				if (words.Contains(text.Substring(start, i - start).ToLowerInvariant()))
					for (int j = start; j < i; j++) sb[j] = '*';
			}
			return sb.ToString();
		}

		public static bool Contains(string text, string[] sources = null) { return ReplaceAll(text, sources) != text; }

		static void Load()
		{
			if (words != null) return;
			words = new HashSet<string>();
			string file = Path.Combine(AppContext.BaseDirectory, "BadWord", "badwords.txt");
			if (!File.Exists(file))
			{
				Debug.LogWarning("BadWordManager: no word list at " + file);
				return;
			}
			foreach (string line in File.ReadAllLines(file))
			{
				string w = line.Trim();
				if (w.Length > 0 && !w.StartsWith("#")) words.Add(w.ToLowerInvariant());
			}
		}
	}
}
