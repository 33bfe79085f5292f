/*
 * Checks how the splash scene builds GameData from ES2 save keys and then hands over to the main
 * menu. The profile comes from chosenPlayerIndex, and each profile key carries that index as a
 * suffix, such as money1 for profile 1. Missing keys leave the new-game values, and an unreadable
 * key logs an error and stops the load there. The last test checks that the GameData and LevelData
 * singletons survive a scene load, that a second copy does not replace the first, and that a
 * destroyed singleton leaves Instance null.
 */
using UnityEngine;
using Xunit;

/// <summary>The start: the splash scene loads the chosen profile and goes on to the main menu.</summary>
public class StartTests
{
	[Fact]
	public void SplashLoadsTheSavedProfileAndStartOpensTheMainMenu()
	{
		Host.Reset();
		// Profile 1 is chosen, so only keys ending in 1 should be read, and playerIndex comes back
		// as the string "1".
		ES2.Save(1, "chosenPlayerIndex");
		ES2.Save(2, "chapter1");
		ES2.Save(45000, "money1");
		ES2.Save(37, "diamond1");
		ES2.Save(0.25f, "musicVolume1");
		ES2.Save(0.5f, "soundVolume1");

		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunSeconds(0.5f);

		GameData data = GameData.Instance;
		Assert.Equal("1", data.playerIndex);
		Assert.Equal(2, data.chapter);
		Assert.Equal(45000, (int)data.money);
		Assert.Equal(37, (int)data.diamond);
		Assert.Equal(0.25f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(0.5f, AudioController.GetCategoryVolume("Sound"));
		// Voice is never saved here, yet it is expected to match the saved sound volume of 0.5.
		Assert.Equal(0.5f, AudioController.GetCategoryVolume("Voice"));
		Assert.Equal("v1.0.8", ES2.Load<string>("appVersion"));

		// Cleared first, so the assertion after OnStartGame proves that the start itself sets the
		// flag again.
		data.isOpeningGame = false;
		GameObject.Find("SplashScreen").SendMessage("OnStartGame");
		EngineHost.RunFrames(2);

		Assert.Equal("RCMainMenu", Application.loadedLevelName);
		Assert.Same(data, GameData.Instance);
		Assert.True(data.isOpeningGame);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AMissingSaveKeyLeavesTheNewGameValues()
	{
		Host.Reset();
		// No chosenPlayerIndex is saved, so profile 0 is read; only its music volume exists, so
		// sound stays at 1.
		ES2.Save(0.75f, "musicVolume0");

		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunSeconds(0.5f);

		GameData data = GameData.Instance;
		Assert.Equal("0", data.playerIndex);
		Assert.Equal(10000, (int)data.money);
		Assert.Equal(10, (int)data.diamond);
		Assert.Equal(0, data.chapter);
		Assert.Equal(0.75f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(1f, AudioController.GetCategoryVolume("Sound"));
	}

	[Fact]
	public void UnreadableSaveDataIsReportedAndStopsTheLoad()
	{
		Host.Reset();
		ES2.Save(3, "chapter0");
		// money0 holds a string where a number is read, so reading stops there: chapter0 was
		// already loaded, while diamond0 is never applied.
		ES2.Save("lots", "money0");
		ES2.Save(99, "diamond0");

		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunSeconds(0.5f);

		// Keys before the unreadable one are loaded, those after it keep the new-game values.
		GameData data = GameData.Instance;
		Assert.Equal(3, data.chapter);
		Assert.Equal(10000, (int)data.money);
		Assert.Equal(10, (int)data.diamond);
		Assert.Contains(EngineHost.Errors, e => e.Contains("money0"));
	}

	[Fact]
	public void SingletonsStayAcrossScenesAndAreGoneOnceDestroyed()
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		GameData data = GameData.Instance;
		LevelData level = LevelData.Instance;
		Assert.NotNull(level.singleBarLength);

		// The splash scene loaded again brings second copies: the first ones stay.
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		Assert.Same(data, GameData.Instance);
		Assert.Single(Object.FindObjectsOfType(typeof(GameData)));

		// A subclass that overrides Awake without the base still has its Instance.
		GameObject slot = new GameObject("SlotMachine");
		// The component is added while the object is inactive, so Unity holds back its Awake until
		// activation, after ResultSprite has been assigned.
		slot.SetActive(false);
		SlotMachineInspector inspector = slot.AddComponent<SlotMachineInspector>();
		inspector.ResultSprite = new GameObject("Result").AddComponent<tk2dSprite>();
		slot.SetActive(true);
		Assert.Same(inspector, SlotMachineInspector.Instance);

		Object.Destroy(data.gameObject);
		// Unity carries out Destroy at the end of the frame, so one frame has to pass before
		// Instance is expected to be null.
		EngineHost.RunFrames(1);
		Assert.Null(GameData.Instance);
	}
}
