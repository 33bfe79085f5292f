using System;
using UnityEngine;
using Xunit;

/// <summary>A restaurant day in RCGame: loadout, service, customers, cooking, drinks, the day's end.</summary>
public class GameTests
{
	/// <summary>Splash, then the chosen day loaded as the loading screen does.</summary>
	static LevelController LoadDay(int chapter, int level)
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		LevelData.Instance.chapter = chapter;
		LevelData.Instance.level = level;
		LevelData.Instance.levelIndex = chapter * 20 + level - 1;
		Application.LoadLevel(GameScene.Name);
		EngineHost.RunFrames(2);
		return LevelController.Instance;
	}

	[Fact]
	public void ADayRunsFromLoadoutToService()
	{
		LevelController level = LoadDay(0, 3);
		Assert.Equal(GameScene.Name, Application.loadedLevelName);
		Assert.IsType<LevelController.Loadout>(level.CurrentState);
		Assert.Equal(100f, level.reputation);

		level.gameObject.SendMessage("OnGoPress");
		EngineHost.RunSeconds(1.5f);
		Assert.IsType<LevelController.Intro>(level.CurrentState);
		EngineHost.RunSeconds(3.5f);
		Assert.IsType<LevelController.Begin>(level.CurrentState);
		Assert.True(level.gestureObj.activeSelf);
		EngineHost.RunSeconds(2f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<NormalCustomer>());
		foreach (string e in EngineHost.Errors) Console.WriteLine(e);
		Assert.Empty(EngineHost.Errors);
	}
}
