using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: loads the first scene, RCSplashScreen, under the engine stand-in, waits until the
/// splash has loaded the save, prints the chosen profile, presses start and runs until the main
/// menu scene is loaded. Usage: dotnet run --project play [save folder]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		EngineHost.PersistentDataPath = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppContext.BaseDirectory, "save");
		EngineHost.SceneLoaded += Scenes.Build;
		EngineHost.LoadScene(SplashScene.Name);

		SplashScreenController splash = UnityEngine.Object.FindObjectOfType<SplashScreenController>();
		EngineHost.RunSeconds(1f);

		GameData data = GameData.Instance;
		Console.WriteLine("Profile " + data.playerIndex + ": chapter " + data.chapter + ", money " + data.money
			+ ", diamonds " + data.diamond + ", stars " + data.star);

		splash.gameObject.SendMessage("OnStartGame");
		if (!EngineHost.RunUntil(() => Application.loadedLevelName == "RCMainMenu", 300))
		{
			Console.WriteLine("The main menu did not load.");
			return 1;
		}
		Console.WriteLine("Loaded scene: " + Application.loadedLevelName);
		return 0;
	}
}
