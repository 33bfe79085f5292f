using UnityEngine;
using Xunit;

/// <summary>Competition mode: the main menu's competition handlers open a competition day in RCGame.</summary>
public class CompetitionTests
{
	[Theory]
	[InlineData("OnCompetition", 2, 21)]
	[InlineData("OnCompetitionTutorial", 0, 0)]
	public void TheCompetitionHandlersOpenTheGameThroughTheLoadingScreen(string handler, int chapter, int levelIndex)
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		Application.LoadLevel(MainMenuScene.Name);
		EngineHost.RunFrames(2);

		Object.FindObjectOfType<MainMenuController>().gameObject.SendMessage(handler);
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "RCGame", 200));
		Assert.True(LevelData.Instance.isCompetition);
		Assert.Equal(chapter, LevelData.Instance.chapter);
		Assert.Equal(levelIndex, LevelData.Instance.levelIndex);
		Assert.Empty(EngineHost.Errors);
	}
}
