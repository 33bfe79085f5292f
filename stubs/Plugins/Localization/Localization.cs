// Stand-in for the Localization plug-in's static Localization.Get: reads the table shipped in
// src/Resources/Localization.txt (lines "key = value"), see README.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string> table;

	static Localization()
	{
		EngineHost.Resetting += () => table = null;
	}

	/// <summary>The text for the key; a key not in the table reads as itself.</summary>
	public static string Get(string key)
	{
		if (table == null) Load();
		string value;
		return key != null && table.TryGetValue(key, out value) ? value : key;
	}

	static void Load()
	{
		table = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int split = line.IndexOf(" = ");
			if (line.StartsWith("//") || split < 0) continue;
			table[line.Substring(0, split).Trim()] = line.Substring(split + 3).Replace("\\n", "\n");
		}
	}
}
