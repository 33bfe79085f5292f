using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test host does first: a clean engine with a seeded random generator, a fresh save
/// folder, and every scene play/ builds registered, so a test can load it the way the program does.
/// </summary>
public static class Host
{
	/// <summary>Given the save folder of an earlier run, the game starts again on that save.</summary>
	public static string Reset(string save = null)
	{
		EngineHost.Reset();
		UnityEngine.Random.seed = 1;
		save = save ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		EngineHost.PersistentDataPath = save;
		EngineHost.SceneLoaded += Scenes.Build;
		return save;
	}
}
