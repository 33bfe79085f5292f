using UnityEngine;
using Xunit;

/// <summary>Competition mode: the main menu's competition handlers open a competition day in RCGame, which leads back to the menu.</summary>
public class CompetitionTests
{
	static void OpenMenu()
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		Application.LoadLevel(MainMenuScene.Name);
		EngineHost.RunFrames(2);
	}

	/// <summary>The main menu's competition button, then the day (chapter 2, day 2) through the loading screen.</summary>
	static LevelController StartCompetitionDay()
	{
		OpenMenu();
		Object.FindObjectOfType<MainMenuController>().gameObject.SendMessage("OnCompetition");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == GameScene.Name, 200));
		EngineHost.RunFrames(1);
		return LevelController.Instance;
	}

	[Theory]
	[InlineData("OnCompetition", 2, 21)]
	[InlineData("OnCompetitionTutorial", 0, 0)]
	public void TheCompetitionHandlersOpenTheGameThroughTheLoadingScreen(string handler, int chapter, int levelIndex)
	{
		OpenMenu();
		Object.FindObjectOfType<MainMenuController>().gameObject.SendMessage(handler);
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == GameScene.Name, 200));
		Assert.True(LevelData.Instance.isCompetition);
		Assert.Equal(chapter, LevelData.Instance.chapter);
		Assert.Equal(levelIndex, LevelData.Instance.levelIndex);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ACompetitionDaySkipsTheLoadoutAndItsPauseMenuReturnsToTheMainMenu()
	{
		LevelController level = StartCompetitionDay();
		EngineHost.RunFrames(2);
		Assert.True(level.loadout == null);
		Assert.IsType<LevelController.Intro>(level.CurrentState);

		level.gameObject.SendMessage("OnPause");
		Assert.True(level.pauseScreen.activeSelf);
		level.pauseScreen.SendMessage("OnReturnMenu");
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == MainMenuScene.Name, 200));

		// Back in the main menu the competition is over: a story day chosen next opens its loadout.
		EngineHost.RunFrames(2);
		LevelData.Instance.chapter = 0;
		LevelData.Instance.level = 2;
		LevelData.Instance.levelIndex = 1;
		LevelData.Instance.TargetScene = GameScene.Name;
		Application.LoadLevel(LoadingScene.Name);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == GameScene.Name, 200));
		EngineHost.RunFrames(2);
		Assert.IsType<LevelController.Loadout>(LevelController.Instance.CurrentState);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ACompetitionDaysSummaryReturnsToTheMainMenu()
	{
		LevelController level = StartCompetitionDay();
		// A quiet day: one guest, so the reputation lasts until closing time.
		Object.FindObjectOfType<CustomerSpawner>().spawnDelay = 1000f;
		EngineHost.RunSeconds(2f);
		Object.FindObjectOfType<NewspaperController>().gameObject.SendMessage("NewspaperClicked");
		Assert.True(EngineHost.RunUntil(() => level.CurrentState is LevelController.End, 9000));
		EngineHost.RunFrames(2);

		Object.FindObjectOfType<SummaryScreenController>().gameObject.SendMessage("OnReturnMenu");
		EngineHost.RunFrames(1);
		Assert.Equal(MainMenuScene.Name, Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
