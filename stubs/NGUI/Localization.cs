// Stand-in for NGUI's Localization: English strings read from Resources/Localization (CSV).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string> mDictionary;

	/// <summary>The English text for key; an unknown key (or no file) comes back as the key.</summary>
	public static string Get(string key)
	{
		if (key == null) return null;
		if (mDictionary == null) Load();
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}

	static void Load()
	{
		mDictionary = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null || asset.text == null) return;

		// First record is the header "KEY,English"; then key and English value.
		List<List<string>> records = ReadCsv(asset.text);
		for (int i = 1; i < records.Count; i++)
		{
			List<string> r = records[i];
			if (r[0].Length == 0) continue;
			mDictionary[r[0]] = r.Count > 1 ? r[1] : "";
		}
	}

	// Comma-separated fields; a quoted field may hold commas, line breaks and "" for a quote.
	static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> records = new List<List<string>>();
		List<string> fields = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool inQuotes = false;
		int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;

		for (int i = start; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\r') continue;
			if (inQuotes)
			{
				if (c != '"') sb.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { sb.Append('"'); i++; }
				else inQuotes = false;
			}
			else if (c == '"') inQuotes = true;
			else if (c == ',') { fields.Add(sb.ToString()); sb.Length = 0; }
			else if (c == '\n') { EndRecord(records, ref fields, sb); }
			else sb.Append(c);
		}
		EndRecord(records, ref fields, sb);
		return records;
	}

	static void EndRecord(List<List<string>> records, ref List<string> fields, StringBuilder sb)
	{
		fields.Add(sb.ToString());
		sb.Length = 0;
		if (fields.Count > 1 || fields[0].Length > 0) records.Add(fields);
		fields = new List<string>();
	}
}
