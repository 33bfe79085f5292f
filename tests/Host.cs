using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test host does first: a clean engine, a fresh save folder, and the splash scene
/// and every scene play/ builds registered, so a test can load it the way the program does.
/// </summary>
public static class Host
{
	public static string Reset()
	{
		EngineHost.Reset();
		string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		EngineHost.PersistentDataPath = save;
		EngineHost.SceneLoaded += Scenes.Build;
		return save;
	}
}
