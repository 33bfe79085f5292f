/*
 * Drives the main menu scene by sending the same messages its buttons send, then reads the results
 * from the controllers, the on-screen text meshes and the ES2 save keys. Each test starts with
 * Host.Reset and may write a slot's keys with SaveProfile before OpenMenu runs the splash and then
 * the menu. Save keys end in the profile index, so slot 2's money lives under money2. Timing
 * depends on the frames and seconds that EngineHost runs, and 0.6 seconds is the wait used for a
 * page slide to finish.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu, RCMainMenu, as play/ builds it: new game, continue, quit, pages, profiles and settings.</summary>
public class MainMenuTests
{
	/// <summary>After the splash, the menu as it opens once this launch's daily reward has been seen.</summary>
	public static MainMenuController OpenMenu()
	{
		// The splash has to run first, because the next line reads GameData.Instance; half a
		// second lets the splash start up.
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunSeconds(0.5f);
		// Set before the menu scene loads, so the menu reads it as false during its start-up; ten
		// frames let that start-up finish.
		GameData.Instance.isOpeningGame = false;
		Application.LoadLevel(MainMenuScene.Name);
		EngineHost.RunFrames(10);
		return MainMenuController.Instance;
	}

	/// <summary>
	/// Writes the five keys of one slot, each ending in the slot index. Diamonds and stars are
	/// derived from the index, so slot 2 gets 22 diamonds and 7 stars, the values the slot test
	/// reads back.
	/// </summary>
	static void SaveProfile(int index, int chapter, int money)
	{
		ES2.Save(chapter, "chapter" + index);
		ES2.Save(money, "money" + index);
		ES2.Save(20 + index, "diamond" + index);
		ES2.Save(5 + index, "star" + index);
		ES2.Save(false, "firstTimePlay" + index);
	}

	/// <summary>
	/// Returns null when no popup is open, which is how the tests check that a popup has closed.
	/// </summary>
	static PopUpController Popup() { return Object.FindObjectOfType<PopUpController>(); }

	/// <summary>
	/// Finds a text mesh by object name; if no object has that name, this throws.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

	[Fact]
	public void NewGameWithTheGirlStartsTheFirstDayThroughTheLoadingScreenWithoutAWarning()
	{
		Host.Reset();
		MainMenuController menu = OpenMenu();
		Assert.True(menu.newGameButton.activeSelf);
		Assert.False(menu.continueButton.activeSelf);

		menu.gameObject.SendMessage("OnNewGame");
		EngineHost.RunSeconds(0.6f);
		// The third argument is a precision in decimal places, so the slide only has to land on
		// -1940 after rounding to one decimal.
		Assert.Equal(-1940f, menu.menuPanel.transform.position.x, 1);
		Assert.True(menu.goButton.activeSelf);
		// Choosing the girl changes the name and portrait and enables the boy's collider, so the
		// other choice can still be made.
		menu.gameObject.SendMessage("OnSelectGirl");
		EngineHost.RunSeconds(1f);
		Assert.Equal("Hana", menu.nameText.text);
		Assert.Equal("chara-girl", menu.charImage.GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.True(menu.boyChar.collider.enabled);

		// No save yet: Go starts the game at once.
		menu.gameObject.SendMessage("OnStartGame");
		Assert.Null(Popup());
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		LevelData level = LevelData.Instance;
		// Comparing the four values as one array reports all of them in a single failure: chapter
		// 0, level 1, level index 0 and RCGame, the scene the loading screen moves on to.
		Assert.Equal(new object[] { 0, 1, 0, "RCGame" }, new object[] { level.chapter, level.level, level.levelIndex, level.TargetScene });
		// These keys are written under slot 0, which is the slot in use when no chosenPlayerIndex
		// has been saved.
		Assert.Equal("girl", ES2.Load<string>("charGender0"));
		Assert.False(ES2.Load<bool>("firstTimePlay0"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WithASaveNewGameWarnsFirstAndOkResetsTheProfile()
	{
		Host.Reset();
		// A save in slot 0 (chapter 3, 45000 money) makes Go ask for confirmation before
		// overwriting it.
		SaveProfile(0, 3, 45000);
		MainMenuController menu = OpenMenu();
		menu.gameObject.SendMessage("OnNewGame");
		EngineHost.RunSeconds(0.6f);

		menu.gameObject.SendMessage("OnStartGame");
		PopUpController popup = Popup();
		Assert.Equal("A new game will erase this profile. Are you sure?", popup.popupText.GetComponent<tk2dTextMesh>().text);
		Assert.False(menu.goButton.activeSelf);

		// Cancel keeps the save and goes back to the character page.
		popup.gameObject.SendMessage("OnButton2Press");
		// The popup closes one frame after the press, not at once.
		EngineHost.RunFrames(1);
		Assert.Null(Popup());
		Assert.True(menu.goButton.activeSelf);
		Assert.Equal(3, ES2.Load<int>("chapter0"));

		menu.gameObject.SendMessage("OnStartGame");
		// OK is button 0. It resets slot 0 to new-game values: chapter 0, 10000 money and boy,
		// since no character was picked this time.
		Popup().gameObject.SendMessage("OnButton0Press");
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.Equal(0, ES2.Load<int>("chapter0"));
		Assert.Equal(10000, ES2.Load<int>("money0"));
		Assert.Equal("boy", ES2.Load<string>("charGender0"));
		Assert.Equal("RCGame", LevelData.Instance.TargetScene);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ContinueLoadsTheChosenProfileAndOpensTheWorldMap()
	{
		Host.Reset();
		SaveProfile(1, 2, 30000);
		// chosenPlayerIndex sets which slot the menu shows and Continue loads; index 1 is
		// displayed as PROFILE 2.
		ES2.Save(1, "chosenPlayerIndex");
		MainMenuController menu = OpenMenu();
		Assert.False(menu.newGameButton.activeSelf);
		Assert.True(menu.continueButton.activeSelf);
		Assert.Equal("PROFILE 2", Text("ProfileText"));

		menu.gameObject.SendMessage("OnContinue");
		Assert.Equal("RCWorldMap", Application.loadedLevelName);
		// playerIndex is held as a string, while the save key names carry the same index as text.
		Assert.Equal("1", GameData.Instance.playerIndex);
		Assert.Equal(2, GameData.Instance.chapter);
		Assert.Equal(30000, (int)GameData.Instance.money);
	}

	[Fact]
	public void EscapeOnTheMenuAsksToQuitAndQuitSavesAndQuits()
	{
		Host.Reset();
		MainMenuController menu = OpenMenu();
		// Each key press needs one frame to run before its effect shows.
		EngineHost.KeyUp(KeyCode.Escape);
		EngineHost.RunFrames(1);
		Assert.Equal("Do you want to quit?\nSee you again soon!", Popup().popupText.GetComponent<tk2dTextMesh>().text);

		// Escape again closes the popup; OK on a new one saves and quits.
		EngineHost.KeyUp(KeyCode.Escape);
		EngineHost.RunFrames(1);
		Assert.Null(Popup());
		// Closing the popup with Escape does not request a quit.
		Assert.False(EngineHost.QuitRequested);
		EngineHost.KeyUp(KeyCode.Escape);
		EngineHost.RunFrames(1);
		// The chapter is changed just before OK, so the saved 4 shows that quitting writes the
		// current GameData to slot 0.
		GameData.Instance.chapter = 4;
		Popup().gameObject.SendMessage("OnButton0Press");
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(4, ES2.Load<int>("chapter0"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PagesSlideInAndBackReturnsToTheMenu()
	{
		Host.Reset();
		MainMenuController menu = OpenMenu();
		menu.gameObject.SendMessage("OnCredits");
		EngineHost.RunSeconds(0.6f);
		// Credits slide the panel the other way, to x +1940, and create the Credits prefab, which
		// is found by its (Clone) name.
		Assert.Equal(1940f, menu.menuPanel.transform.position.x, 1);
		Assert.True(menu.backButton.activeSelf);
		Assert.NotNull(GameObject.Find("Credits(Clone)"));

		menu.gameObject.SendMessage("OnBackButtonPress");
		EngineHost.RunSeconds(0.6f);
		// Back puts the panel exactly at the origin, destroys the credits page and shows the exit
		// button again.
		Assert.Equal(Vector3.zero, menu.menuPanel.transform.position);
		Assert.Null(GameObject.Find("Credits(Clone)"));
		Assert.True(menu.exitButton.activeSelf);

		// On a page, Escape is the back button.
		menu.gameObject.SendMessage("OnNewGame");
		EngineHost.RunSeconds(0.6f);
		EngineHost.KeyUp(KeyCode.Escape);
		EngineHost.RunSeconds(0.6f);
		// selectedPage 0 is the menu itself, and leaving the character page also hides Go.
		Assert.Equal(0, menu.selectedPage);
		Assert.Equal(Vector3.zero, menu.menuPanel.transform.position);
		Assert.False(menu.goButton.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheSlotsShowEachProfileAndChoosingOneLoadsItAndKeepsTheChoice()
	{
		Host.Reset();
		SaveProfile(2, 4, 52000);
		MainMenuController menu = OpenMenu();
		menu.gameObject.SendMessage("OnProfile");
		EngineHost.RunSeconds(0.6f);
		// The profile page slides vertically, to y 2000, while the other pages slide horizontally.
		Assert.Equal(2000f, menu.menuPanel.transform.position.y, 1);
		// Slot 2 was saved with chapter 4, 52000 money, 22 diamonds and 7 stars; the page shows
		// chapter 4 as Chapter 5, one above the stored value.
		Assert.Equal(new[] { "Chapter 5", "52000", "22", "7" }, new[] { Text("ChapterTxt2"), Text("MoneyTxt2"), Text("DiamondTxt2"), Text("StarsTxt2") });
		// An empty slot shows a blank chapter followed by a dash, with the two spaces left around
		// the missing number.
		Assert.Equal("Chapter  - ", Text("ChapterTxt1"));
		Assert.Equal("Profile 3", Text("ButtonTxt2"));

		// OnProfile2 chooses slot 2. It loads that slot into GameData, saves 2 as
		// chosenPlayerIndex, shows Continue and slides back to the menu.
		ProfileController.Instance.gameObject.SendMessage("OnProfile2");
		EngineHost.RunSeconds(0.6f);
		Assert.Equal("2", GameData.Instance.playerIndex);
		Assert.Equal(4, GameData.Instance.chapter);
		Assert.Equal(2, ES2.Load<int>("chosenPlayerIndex"));
		Assert.True(menu.continueButton.activeSelf);
		Assert.Equal("PROFILE 3", Text("ProfileText"));
		Assert.Equal(Vector3.zero, menu.menuPanel.transform.position);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ErasingAProfileAsksFirstThenClearsItAndLeavesTheOthers()
	{
		Host.Reset();
		SaveProfile(0, 1, 15000);
		SaveProfile(1, 3, 40000);
		MainMenuController menu = OpenMenu();
		menu.gameObject.SendMessage("OnProfile");
		GameObject profiles = ProfileController.Instance.gameObject;

		// Erasing asks for confirmation first; Cancel is button 2 and leaves slot 1's 40000 on
		// screen.
		profiles.SendMessage("OnClearDataProfile1");
		Assert.Equal("Are you sure?", Popup().popupText.GetComponent<tk2dTextMesh>().text);
		Popup().gameObject.SendMessage("OnButton2Press");
		EngineHost.RunFrames(1);
		Assert.Null(Popup());
		Assert.Equal("40000", Text("MoneyTxt1"));

		profiles.SendMessage("OnClearDataProfile1");
		// OK deletes slot 1's keys, so its money shows a dash, while slot 0 keeps both its text
		// and its save.
		Popup().gameObject.SendMessage("OnButton0Press");
		EngineHost.RunFrames(1);
		Assert.Null(Popup());
		Assert.False(ES2.Exists("money1"));
		Assert.Equal(" - ", Text("MoneyTxt1"));
		Assert.Equal("15000", Text("MoneyTxt0"));
		Assert.Equal(1, ES2.Load<int>("chapter0"));
		// The erased slot is the one chosen now, from new-game values.
		Assert.Equal("1", GameData.Instance.playerIndex);
		// 10000 is the same new-game money that New Game writes after a reset.
		Assert.Equal(10000, (int)GameData.Instance.money);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheMenuTogglesSwitchMusicAndSoundAndSaveThem()
	{
		Host.Reset();
		MainMenuController menu = OpenMenu();
		// The music toggle saves at once, so musicVolume0 is already 0 before the sound toggle
		// runs.
		menu.gameObject.SendMessage("OnToggleMusic");
		Assert.Equal(0f, ES2.Load<float>("musicVolume0"));
		menu.gameObject.SendMessage("OnToggleSound");
		// After both toggles, Music, Sound and Voice are all at 0 and both buttons use their off
		// sprites.
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(0f, AudioController.GetCategoryVolume("Sound"));
		Assert.Equal(0f, AudioController.GetCategoryVolume("Voice"));
		Assert.Equal("music-off-button", menu.musicButton.CurrentSpriteName);
		Assert.Equal("sound-off-button", menu.soundButton.CurrentSpriteName);
		Assert.Equal(0f, ES2.Load<float>("musicVolume0"));
		Assert.Equal(0f, ES2.Load<float>("soundVolume0"));

		menu.gameObject.SendMessage("OnToggleSound");
		// Turning sound back on sets Sound to 1 but Voice to 0.8 while saving 1, so the saved
		// value alone does not give Voice's level.
		Assert.Equal(1f, AudioController.GetCategoryVolume("Sound"));
		Assert.Equal(0.8f, AudioController.GetCategoryVolume("Voice"));
		Assert.Equal("sound-on-button", menu.soundButton.CurrentSpriteName);
		Assert.Equal(1f, ES2.Load<float>("soundVolume0"));

		// Back through the splash, the menu opens with the saved music state.
		OpenMenu();
		// Music stays off after reopening because the menu reads musicVolume0, which the first
		// toggle set to 0.
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal("music-off-button", MainMenuController.Instance.musicButton.CurrentSpriteName);
	}

	[Fact]
	public void ThePauseScreenTogglesShowTheVolumesAndSaveThem()
	{
		Host.Reset();
		// Music is saved as off before the splash, so the game scene starts muted and the pause
		// screen has to show that.
		ES2.Save(0f, "musicVolume0");
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunSeconds(0.5f);
		LevelData.Instance.levelIndex = 2;
		Application.LoadLevel(GameScene.Name);
		EngineHost.RunFrames(2);
		// The pause screen is read a frame after OnPause; its buttons show music off and sound on,
		// taken from the saved values.
		LevelController.Instance.gameObject.SendMessage("OnPause");
		EngineHost.RunFrames(1);
		GameObject pause = LevelController.Instance.pauseScreen;
		PauseScreenController screen = pause.GetComponent<PauseScreenController>();
		Assert.Equal("music-off-button", screen.musicButton.GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal("sound-on-button", screen.soundButton.GetComponent<tk2dSprite>().CurrentSpriteName);

		pause.SendMessage("OnToggleMusic");
		Assert.Equal(1f, ES2.Load<float>("musicVolume0"));
		// Toggling sound here sets Voice to 0 while Music stays at 1, and soundVolume0 is saved as
		// 0.
		pause.SendMessage("OnToggleSound");
		Assert.Equal(1f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(0f, AudioController.GetCategoryVolume("Voice"));
		Assert.Equal("music-on-button", screen.musicButton.GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal(0f, ES2.Load<float>("soundVolume0"));
	}

	[Fact]
	public void AnAnimalWalksLeftAtItsOwnHeight()
	{
		Host.Reset();
		OpenMenu();
		// A bare AnimalController on a new object at x 300, y 120; after five seconds it has
		// passed x 0 and its height has not changed.
		GameObject animal = new GameObject("Animal");
		animal.transform.position = new Vector3(300, 120, 0);
		animal.AddComponent<AnimalController>().animalName = "cow";
		EngineHost.RunSeconds(5f);
		Assert.True(animal.transform.position.x < 0);
		Assert.Equal(120f, animal.transform.position.y, 1);
	}

	[Fact]
	public void APopupShowsTheButtonsOfEachNotificationItGets()
	{
		Host.Reset();
		OpenMenu();
		// The popup is created straight from its resource, outside any menu handler, and then
		// receives notifications through EventsManager.
		PopUpController popup = (Object.Instantiate(Resources.Load("UI/PopUpScreen")) as GameObject).GetComponent<PopUpController>();
		// Reads the active state of each popup button, in button order.
		System.Func<bool[]> shown = () => System.Array.ConvertAll(popup.buttons, button => button.activeSelf);
		System.Action<string[]> notify = labels =>
		{
			System.Collections.Generic.Dictionary<string, string> actions = new System.Collections.Generic.Dictionary<string, string>();
			// Each label's action is the lower-cased label; every notification goes to the same
			// popup.
			foreach (string label in labels) actions.Add(label, label.ToLower());
			EventsManager.OnNotification("text", actions);
		};

		// Two labels use the outer buttons 0 and 2, one label uses the middle button 1, and three
		// labels use all three. Each call hides whatever the previous call showed.
		notify(new[] { "OK", "Cancel" });
		Assert.Equal(new[] { true, false, true }, shown());
		notify(new[] { "Close" });
		Assert.Equal(new[] { false, true, false }, shown());
		Assert.Equal("Close", popup.buttons[1].GetComponentInChildren<tk2dTextMesh>().text);
		notify(new[] { "OK", "Cancel" });
		Assert.Equal(new[] { true, false, true }, shown());
		notify(new[] { "Close" });
		notify(new[] { "Yes", "Later", "No" });
		Assert.Equal(new[] { true, true, true }, shown());
		// The middle button shows the label it was given.
		Assert.Equal("Later", popup.buttons[1].GetComponentInChildren<tk2dTextMesh>().text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ErasingAProfileClearsAllItsProgressAndKeepsTheSavedVersion()
	{
		Host.Reset();
		SaveProfile(1, 3, 40000);
		bool[,] bought = new bool[6, 4];
		bought[0, 0] = true;
		bought[0, 1] = true;
		ES2.Save(bought, "1purchasedIngredients0");
		ES2.Save(bought, "1purchasedDrinks2");
		ES2.Save(new[] { false, true, false, false, false, false, false }, "PurchasedArtists1");
		ES2.Save(new[] { 0, 4, 0, 0, 0, 0, 0 }, "ItemPurchasedPerChapter1");
		ES2.Save(5, "dailyBonusCounter1");
		MainMenuController menu = OpenMenu();
		menu.gameObject.SendMessage("OnProfile");

		// After the erase, slot 1 is chosen and reloaded, so GameData shows cleared grids,
		// artists, per-chapter counts and daily bonus counter.
		ProfileController.Instance.gameObject.SendMessage("OnClearDataProfile1");
		Popup().gameObject.SendMessage("OnButton0Press");
		EngineHost.RunFrames(1);
		// The erased slot is chosen and loads as a new game.
		GameData data = GameData.Instance;
		Assert.Equal("1", data.playerIndex);
		Assert.False(data.purchasedIngredients[0][0, 0]);
		Assert.False(data.purchasedDrinks[2][0, 1]);
		Assert.False(data.PurchasedArtists[1]);
		Assert.Equal(0, data.ItemPurchasedPerChapter[1]);
		Assert.Equal(0, data.dailyBonusCounter);
		Assert.False(ES2.Exists("PurchasedArtists1"));
		// appVersion has no slot suffix, so it survives the erase.
		Assert.Equal("v1.0.8", ES2.Load<string>("appVersion"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ANewProfileKeepsNoneOfThePreviousProfilesUnlocksAndBonuses()
	{
		Host.Reset();
		SaveProfile(0, 2, 30000);
		// Slot 0 carries three flags, and the first is loaded into GameData as soon as the menu
		// opens.
		ES2.Save(true, "sisHasUnlocked0");
		ES2.Save(true, "MJIsAppeared0");
		ES2.Save(true, "hasRateBonus0");
		MainMenuController menu = OpenMenu();
		Assert.True(GameData.Instance.sisHasUnlocked);
		menu.gameObject.SendMessage("OnProfile");

		// Choosing the empty slot 2 clears all three flags instead of keeping slot 0's values; the
		// hasRateBonus key is read into hasReceivedRateBonus.
		ProfileController.Instance.gameObject.SendMessage("OnProfile2");
		EngineHost.RunSeconds(0.6f);
		GameData data = GameData.Instance;
		Assert.Equal("2", data.playerIndex);
		Assert.False(data.sisHasUnlocked);
		Assert.False(data.MJIsAppeared);
		Assert.False(data.hasReceivedRateBonus);
		// Slot 2 has no save, so New Game is offered again.
		Assert.True(menu.newGameButton.activeSelf);
	}
}
