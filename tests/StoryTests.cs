/*
 * Plays through the story scenes by taps and sent messages and reads the dialog box through Line.
 * Each test resets the host and runs the splash so GameData and LevelData exist, then sets the
 * profile and day fields the scene reads before loading it. Tap presses and releases at a fixed
 * screen point, one frame each. The cutscene tests use chapter 0 with levelIndex 2. When
 * hasInputName is true the dialog starts at once; when it is not, the name prompt must be passed
 * first. The ending test checks that taps are refused until its wait has passed.
 */
using UnityEngine;
using Xunit;

/// <summary>The story scenes: the chapter cutscene with the name entry, and the ending.</summary>
public class StoryTests
{
	static void Tap()
	{
		EngineHost.Touch(0, new Vector2(10, 10), TouchPhase.Began);
		EngineHost.RunFrames(1);
		EngineHost.Touch(0, new Vector2(10, 10), TouchPhase.Ended);
		EngineHost.RunFrames(1);
	}

	static void Splash()
	{
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
	}

	static string Line()
	{
		return GameObject.Find("DialogText").GetComponent<tk2dTextMesh>().text;
	}

	[Fact]
	public void CutsceneTypesEachLineATapShowsOrAdvancesItAndTheLastLeadsToTheGame()
	{
		Host.Reset();
		Splash();
		// The name, gender and hasInputName are set up front so this cutscene skips the name
		// prompt and opens straight on its first line.
		GameData.Instance.playerCustomName1 = "Aki";
		GameData.Instance.charGender = "girl";
		GameData.Instance.hasInputName = true;
		LevelData.Instance.chapter = 0;
		LevelData.Instance.levelIndex = 2;
		Application.LoadLevel(CutsceneScene.Name);
		EngineHost.RunFrames(5);

		// The first line is typing: a tap shows all of it, with the player's name for \title.
		string first = Localization.Get("dialog_c0_1").Replace("\\title", "Aki");
		// Mid-typing, the text shown is a strict prefix of the full line.
		Assert.NotEqual(first, Line());
		Assert.StartsWith(Line(), first);
		Tap();
		Assert.Equal(first, Line());
		// The girl gender chooses the girl sprites and voice for the speaker.
		Assert.Equal("girl_happy", GameObject.Find("Character1").GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal("Grandpa Jiro", GameObject.Find("Name2").GetComponent<tk2dTextMesh>().text);
		Assert.Contains("girl_dialogue_happy", AudioController.Played);

		// Each later tap once the line is out moves to the next; after the fifth, the game loads.
		for (int i = 2; i <= 5; i++)
		{
			Tap();
			// 80 frames are enough for each new line to finish typing, so the next tap advances
			// rather than completes.
			EngineHost.RunFrames(80);
			Assert.Equal(Localization.Get("dialog_c0_" + i), Line());
		}
		Assert.Equal("youngboy_happy", GameObject.Find("Character2").GetComponent<tk2dSprite>().CurrentSpriteName);
		// The tap after the fifth line leaves the cutscene through the loading scene, and RCGame
		// must load within 200 frames.
		Tap();
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "RCGame", 200));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BeforeTheThirdDayTheNamePromptRefusesAnEmptyNameThenStoresTheNameAndSkipGoesOn()
	{
		Host.Reset();
		Splash();
		LevelData.Instance.chapter = 0;
		LevelData.Instance.levelIndex = 2;
		Application.LoadLevel(CutsceneScene.Name);
		EngineHost.RunFrames(2);

		CutsceneController cutscene = Object.FindObjectOfType<CutsceneController>();
		InputNameController prompt = Object.FindObjectOfType<InputNameController>();
		Assert.False(cutscene.skipButton.activeSelf);
		// While the prompt is open, the dialog has not started and the skip button stays hidden.
		Assert.Equal("", Line());
		// An empty name is refused: the warning shows, and neither the flag nor the saved name is
		// set.
		prompt.gameObject.SendMessage("OnPlayerInputName");
		EngineHost.RunFrames(2);
		Assert.True(prompt.textWarningInputName.activeSelf);
		Assert.False(GameData.Instance.hasInputName);
		Assert.False(ES2.Exists("playerCustomName1"));

		prompt.inputNameText.text = "Mei";
		prompt.gameObject.SendMessage("OnPlayerInputName");
		// After a valid name the prompt is destroyed, both ES2 keys are written, and the first
		// line shows the name in place of \title.
		EngineHost.RunFrames(80);
		Assert.Null(Object.FindObjectOfType<InputNameController>());
		Assert.Equal("Mei", ES2.Load<string>("playerCustomName1"));
		Assert.True(ES2.Load<bool>("hasInputName0"));
		Assert.Equal("Welcome back to Hakodate, Mei! My old ramen stall is yours now.", Line());

		Assert.True(cutscene.skipButton.activeSelf);
		// Skip heads for RCGame through the loading scene.
		cutscene.gameObject.SendMessage("OnSkip");
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.Equal("RCGame", LevelData.Instance.TargetScene);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheEndingShowsTheHeroByGenderAndATapAfterTheWaitOpensTheWorldMap()
	{
		Host.Reset();
		Splash();
		GameData.Instance.charGender = "girl";
		// The wait counts from the ending's load, not from the game's start.
		EngineHost.RunSeconds(6f);
		Application.LoadLevel(EndingScene.Name);
		EngineHost.RunFrames(2);

		EndingController ending = Object.FindObjectOfType<EndingController>();
		GameObject hero = ending.mainChar;
		// The girl gender gives the ending-main-2 hero sprite.
		Assert.Equal("ending-main-2", hero.GetComponent<tk2dSprite>().CurrentSpriteName);
		GameObject text = ending.endingText;
		Assert.Equal(Localization.Get("EndingText"), text.GetComponent<tk2dTextMesh>().text);
		Assert.False(text.activeSelf);
		// A tap before the wait is over is ignored, so the ending scene stays loaded.
		ending.gameObject.SendMessage("OnImageTap");
		EngineHost.RunFrames(1);
		Assert.Equal(EndingScene.Name, Application.loadedLevelName);

		// After 5 more seconds the ending text is visible and a tap opens the world map.
		EngineHost.RunSeconds(5f);
		Assert.True(text.activeSelf);
		ending.gameObject.SendMessage("OnImageTap");
		EngineHost.RunFrames(1);
		Assert.Equal("RCWorldMap", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
