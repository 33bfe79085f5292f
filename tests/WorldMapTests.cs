/*
 * Drives the world map scene: chapter houses, the airport's extra chapters, the day-select dialog
 * and the casino dialog. Each test resets the host and reaches the map through Continue on the
 * main menu. Dialogs are opened by simulated clicks or by instantiating the day dialog resource
 * after setting LevelData's chapter. Results are read from the GameData and LevelData singletons,
 * ES2 saves, popups and the scene loaded next. Several tests click twice or reopen after a close
 * to check that dialogs don't stack and can open again.
 */
using UnityEngine;
using Xunit;

/// <summary>The world map, RCWorldMap: chapters, extra chapters, the day-select dialog and the casino dialog.</summary>
public class WorldMapTests
{
	/// <summary>The map as Continue on the main menu opens it.</summary>
	static void OpenWorldMap()
	{
		Host.Reset();
		// Continue on the menu built by MainMenuTests; two frames let the map load.
		MainMenuTests.OpenMenu().gameObject.SendMessage("OnContinue");
		EngineHost.RunFrames(2);
	}

	/// <summary>The chapter dialog for a chapter, opened by a click on the chapter's house on the map.</summary>
	static ChapterDialogController OpenChapterDialog(int chapter, int stars)
	{
		// Stars are set before the click so the dialog sees that count. One frame lets it appear.
		GameData.Instance.star = stars;
		GameObject.Find("House" + chapter).GetComponent<tk2dUIItem>().SimulateClick();
		EngineHost.RunFrames(1);
		return Object.FindObjectOfType<ChapterDialogController>();
	}

	static LevelDialogController OpenLevelDialog(int chapter)
	{
		LevelData.Instance.chapter = chapter;
		// The chapter is set before the dialog is instantiated, so it builds that chapter's day
		// buttons. One frame lets its start-up run.
		GameObject dialog = (GameObject)Object.Instantiate(Resources.Load("WorldMap/LevelDialogNew"));
		EngineHost.RunFrames(1);
		return dialog.GetComponent<LevelDialogController>();
	}

	static PopUpController PopUp()
	{
		return Object.FindObjectOfType<PopUpController>();
	}

	[Fact]
	public void AChapterWithEnoughStarsIsUnlockedSavedAndOpensItsDays()
	{
		OpenWorldMap();
		ChapterDialogController dialog = OpenChapterDialog(2, 75);
		// 75 stars are enough for chapter 2, so the buy button is shown.
		Assert.True(dialog.buyButton.activeSelf);

		dialog.gameObject.SendMessage("OnPurchaseResto");
		EngineHost.RunSeconds(0.6f);

		GameData data = GameData.Instance;
		// Buying unlocks chapter 2, marks it purchased and makes it current. It also saves
		// unlockedChapters0 and closes the chapter dialog, leaving the day dialog open.
		Assert.True(data.unlockedChapters[2]);
		Assert.True(data.purchasedResto[2]);
		Assert.Equal(2, data.chapter);
		Assert.True(ES2.LoadArray<bool>("unlockedChapters0")[2]);
		Assert.Null(Object.FindObjectOfType<ChapterDialogController>());

		// The chapter's days open, and a day starts through the loading screen.
		Object.FindObjectOfType<LevelDialogController>().levelButtons[0].SimulateClick();
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		// The day index is 20 per chapter plus the day minus 1, so chapter 2's first day is 40.
		Assert.Equal(40, LevelData.Instance.levelIndex);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "RCGame", 300));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AHouseOpensOneDialogForItsChapterAndTooFewStarsKeepItLocked()
	{
		OpenWorldMap();
		GameObject.Find("House1").GetComponent<tk2dUIItem>().SimulateClick();
		ChapterDialogController dialog = OpenChapterDialog(1, 30);
		// House1 has been clicked twice, once above and once in the helper, yet only one dialog
		// exists.
		Assert.Single(Object.FindObjectsOfType(typeof(ChapterDialogController)));
		Assert.Equal(1, dialog.chapterNum);
		Assert.Equal("building_kitakata", dialog.selectedHouse.GetComponent<tk2dSprite>().CurrentSpriteName);

		Assert.False(dialog.buyButton.activeSelf);
		// With 30 stars the dialog asks for 31 and hides the buy button. Closing it leaves chapter
		// 1 locked.
		Assert.Equal("You need 31 stars to open this shop.", dialog.requiredStarText.GetComponent<tk2dTextMesh>().text);
		dialog.gameObject.SendMessage("OnCloseDialog");
		EngineHost.RunFrames(1);
		Assert.Null(Object.FindObjectOfType<ChapterDialogController>());
		Assert.False(GameData.Instance.unlockedChapters[1]);

		// Closed, the house opens its dialog again.
		Assert.NotNull(OpenChapterDialog(1, 30));
	}

	[Fact]
	public void TheAirportOpensSingaporeOnceTokyoIsUnlocked()
	{
		OpenWorldMap();
		GameObject airport = GameObject.Find("Airport");
		airport.SendMessage("AirportClicked");
		EngineHost.RunFrames(1);
		ExtraLevelController extra = Object.FindObjectOfType<ExtraLevelController>();
		// The extra chapter dialog shows New York's price. Singapore needs chapter 4, Tokyo,
		// unlocked first.
		Assert.Equal("USD1.99", extra.levelNYprice.GetComponent<tk2dTextMesh>().text);

		// Tokyo still locked: a popup says so and closes.
		extra.gameObject.SendMessage("OnSGPress");
		Assert.Equal(Localization.Get("SgpLocked"), PopUp().popupText.GetComponent<tk2dTextMesh>().text);
		PopUp().gameObject.SendMessage("OnButton1Press");
		EngineHost.RunFrames(1);
		Assert.Null(PopUp());

		GameData.Instance.unlockedChapters[4] = true;
		// With chapter 4 unlocked, the same press unlocks chapter 5, makes it current, closes the
		// extra dialog and opens the day dialog.
		extra.gameObject.SendMessage("OnSGPress");
		EngineHost.RunFrames(1);
		Assert.True(GameData.Instance.unlockedChapters[5]);
		Assert.Equal(5, LevelData.Instance.chapter);
		Assert.Null(Object.FindObjectOfType<ExtraLevelController>());

		// The day dialog's close lets the airport open its dialog again.
		LevelDialogController days = Object.FindObjectOfType<LevelDialogController>();
		// While the day dialog is open, an airport click opens nothing; after its close the click
		// works again.
		airport.SendMessage("AirportClicked");
		EngineHost.RunFrames(1);
		Assert.Null(Object.FindObjectOfType<ExtraLevelController>());
		days.gameObject.SendMessage("OnCloseDialog");
		airport.SendMessage("AirportClicked");
		EngineHost.RunFrames(1);
		Assert.NotNull(Object.FindObjectOfType<ExtraLevelController>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void NewYorkIsSoldThroughBillingAndUnlockedOnlyWhenPaid()
	{
		OpenWorldMap();
		GameObject.Find("Airport").SendMessage("AirportClicked");
		EngineHost.RunFrames(1);
		ExtraLevelController extra = Object.FindObjectOfType<ExtraLevelController>();

		extra.gameObject.SendMessage("OnNYPress");
		Assert.Equal("Do you want to buy\nthe New York chapter?", PopUp().popupText.GetComponent<tk2dTextMesh>().text);
		// Button 0 confirms. The billing stub records one request for the product id and,
		// unapproved, reports failure, so chapter 6 stays locked.
		PopUp().gameObject.SendMessage("OnButton0Press");
		EngineHost.RunFrames(2);
		Assert.Equal("com.example.app.newyorkchapter", Assert.Single(StoreBilling.Requests));
		Assert.Equal(Localization.Get("popupIAPFailed"), PopUp().popupText.GetComponent<tk2dTextMesh>().text);
		Assert.False(GameData.Instance.unlockedChapters[6]);
		PopUp().gameObject.SendMessage("OnButton1Press");
		EngineHost.RunFrames(1);

		// Once approved, the second attempt unlocks chapter 6, saves it in purchasedResto0 and
		// relabels the price as Purchased.
		StoreBilling.ApproveNextPurchasesForTest(true);
		extra.gameObject.SendMessage("OnNYPress");
		PopUp().gameObject.SendMessage("OnButton0Press");
		EngineHost.RunFrames(2);
		Assert.Equal(Localization.Get("popupIAPSuccess"), PopUp().popupText.GetComponent<tk2dTextMesh>().text);
		Assert.True(GameData.Instance.unlockedChapters[6]);
		Assert.True(ES2.LoadArray<bool>("purchasedResto0")[6]);
		Assert.Equal("Purchased", extra.levelNYprice.GetComponent<tk2dTextMesh>().text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheLockedExtraChapterDialogOnlyCloses()
	{
		OpenWorldMap();
		// Register puts the locked dialog in place of the WorldMap/ExtraLevelDialog resource that
		// the airport loads.
		EngineHost.Register("WorldMap/ExtraLevelDialog", WorldMapScene.LockedExtraLevelDialog());
		GameObject airport = GameObject.Find("Airport");
		airport.SendMessage("AirportClicked");
		// Two clicks before a frame still give one locked dialog.
		airport.SendMessage("AirportClicked");
		EngineHost.RunFrames(1);
		ExtraLevelControllerLocked locked = Assert.Single(Object.FindObjectsOfType(typeof(ExtraLevelControllerLocked))) as ExtraLevelControllerLocked;

		locked.gameObject.SendMessage("OnDialogClose");
		airport.SendMessage("AirportClicked");
		EngineHost.RunFrames(1);
		// After OnDialogClose, the next click makes a new instance rather than finding the old
		// one.
		Assert.NotSame(locked, Object.FindObjectOfType<ExtraLevelControllerLocked>());
		Assert.NotNull(Object.FindObjectOfType<ExtraLevelControllerLocked>());
	}

	[Fact]
	public void AnUnlockedDayShowsItsStarsAndStartsThroughTheLoadingScreen()
	{
		OpenWorldMap();
		GameData data = GameData.Instance;
		// Chapter 1's days 2 and 3 (indexes 21 and 22) are opened. Day 1 at index 20 has 3 stars,
		// day 2 has 1, day 3 has none and day 4 stays locked, and the button sprites follow these
		// values.
		data.unlockedLevels[21] = data.unlockedLevels[22] = true;
		data.levelStarCollected[20] = 3;
		data.levelStarCollected[21] = 1;
		LevelDialogController dialog = OpenLevelDialog(1);
		Assert.Equal("level-star-3", dialog.levelButtons[0].GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal("level-star-1", dialog.levelButtons[1].GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal("level-star-0", dialog.levelButtons[2].GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal("level-lock", dialog.levelButtons[3].GetComponent<tk2dSprite>().CurrentSpriteName);

		// Button 2 is day 3: chapter 1, level 3, index 20 + 2 = 22, sent to RCGame through the
		// loading screen.
		dialog.levelButtons[2].SimulateClick();
		EngineHost.RunFrames(1);

		LevelData level = LevelData.Instance;
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.Equal("RCGame", level.TargetScene);
		Assert.Equal(1, level.chapter);
		Assert.Equal(3, level.level);
		Assert.Equal(22, level.levelIndex);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ALockedDayCannotBeChosen()
	{
		OpenWorldMap();
		LevelDialogController dialog = OpenLevelDialog(0);
		// Chapter 0's second day is locked here, so the click leaves the scene, the day and the
		// dialog as they were.
		dialog.levelButtons[1].SimulateClick();
		EngineHost.RunFrames(1);

		Assert.Equal(WorldMapScene.Name, Application.loadedLevelName);
		Assert.Equal(0, LevelData.Instance.level);
		Assert.NotNull(Object.FindObjectOfType<LevelDialogController>());
	}

	[Fact]
	public void TheDishesGameOpensOnceTheChapterUnlockedIt()
	{
		OpenWorldMap();
		LevelDialogController dialog = OpenLevelDialog(3);
		Assert.Equal("minigame-lock", dialog.miniGameButton.CurrentSpriteName);
		dialog.gameObject.SendMessage("OnMiniGamePress");
		EngineHost.RunFrames(1);
		Assert.Equal(WorldMapScene.Name, Application.loadedLevelName);

		GameData.Instance.unlockedMiniGames[3] = true;
		// A new dialog is opened after the flag changes and shows the unlocked sprite; its press
		// goes to RCDishes for chapter 3.
		dialog = OpenLevelDialog(3);
		Assert.Equal("minigame", dialog.miniGameButton.CurrentSpriteName);
		dialog.gameObject.SendMessage("OnMiniGamePress");
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.Equal("RCDishes", LevelData.Instance.TargetScene);
		Assert.Equal(3, LevelData.Instance.chapter);
	}

	[Fact]
	public void TheCasinoDialogClosesOrEntersTheSlotMachine()
	{
		OpenWorldMap();
		tk2dUIItem casino = GameObject.Find("Casino").GetComponent<tk2dUIItem>();
		casino.SimulateClick();
		// A double click leaves a single casino dialog.
		casino.SimulateClick();
		EngineHost.RunFrames(1);
		CasinoDialogController dialog = Assert.Single(Object.FindObjectsOfType(typeof(CasinoDialogController))) as CasinoDialogController;

		dialog.gameObject.SendMessage("OnCloseDialog");
		EngineHost.RunFrames(1);
		Assert.Null(Object.FindObjectOfType<CasinoDialogController>());
		casino.SimulateClick();
		EngineHost.RunFrames(1);
		// After a close the casino opens again, and entering goes through the loading screen to
		// the slot machine scene, whose inspector exists once it loads.
		Object.FindObjectOfType<CasinoDialogController>().gameObject.SendMessage("OnEnterCasino");
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.Equal(SlotMachineScene.Name, LevelData.Instance.TargetScene);

		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == SlotMachineScene.Name, 300));
		Assert.NotNull(SlotMachineInspector.Instance);
		Assert.Empty(EngineHost.Errors);
	}
}
