// Stand-in for Easy Save 2 (ES2): every value is kept as JSON in one file under
// Application.persistentDataPath, see README.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Loads the save file lazily, and again when persistentDataPath changes or after an engine reset;
/// each Save or successful Delete rewrites the whole file, and each load converts a token to the
/// requested type or throws ES2InvalidDataException.
/// </summary>
public class ES2InvalidDataException : Exception
{
	public ES2InvalidDataException(string message) : base(message) { }
}

public class ES2
{
	public const string FileName = "ES2.json";

	static string loadedPath;
	static JObject entries;

	static ES2()
	{
		EngineHost.Resetting += () => { loadedPath = null; entries = null; };
	}

	static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

	/// <summary>The saved entries; read from the file again when persistentDataPath has changed.</summary>
	static JObject Entries
	{
		get
		{
			if (entries == null || loadedPath != FilePath)
			{
				loadedPath = FilePath;
				entries = new JObject();
				if (File.Exists(loadedPath))
				{
					try { entries = JObject.Parse(File.ReadAllText(loadedPath)); }
					catch (JsonException e) { throw new ES2InvalidDataException("The save file " + loadedPath + " cannot be read: " + e.Message); }
				}
			}
			return entries;
		}
	}

	static void Write()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
		File.WriteAllText(FilePath, Entries.ToString(Formatting.Indented));
	}

	public static void Save<T>(T param, string identifier)
	{
		Entries[identifier] = param == null ? JValue.CreateNull() : JToken.FromObject(param);
		Write();
	}

	public static bool Exists(string identifier) { return Entries[identifier] != null; }

	public static void Delete(string identifier)
	{
		if (Entries.Remove(identifier)) Write();
	}

	static TResult Read<TResult>(string identifier)
	{
		JToken token = Entries[identifier];
		if (token == null) throw new ES2InvalidDataException("No data is saved under '" + identifier + "'.");
		try { return token.ToObject<TResult>(); }
		catch (Exception e) when (e is JsonException || e is ArgumentException || e is FormatException || e is InvalidCastException)
		{
			throw new ES2InvalidDataException("The data saved under '" + identifier + "' is not a " + typeof(TResult).Name + ": " + e.Message);
		}
	}

	public static T Load<T>(string identifier) { return Read<T>(identifier); }
	public static T[] LoadArray<T>(string identifier) { return Read<T[]>(identifier); }
	public static T[,] Load2DArray<T>(string identifier) { return Read<T[,]>(identifier); }
	public static List<T> LoadList<T>(string identifier) { return Read<List<T>>(identifier); }
}
