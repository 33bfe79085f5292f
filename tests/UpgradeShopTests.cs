/*
 * Drives the upgrade shop scene and checks buying ingredient, decoration and celebrity upgrades,
 * how their timers end, and where Next leads. Each test resets the host, loads the splash scene
 * and then the upgrade scene for a chapter, so it starts from the reset save. Taps go to the shop
 * through SendMessage, and time moves on with EngineHost frames or seconds. The checks read the
 * shared GameData and LevelData singletons, the ES2 save and the shop's window objects.
 */
using DateTime = System.DateTime;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The upgrade shop, RCIngredientUpgrade: buying upgrades on timers, finishing them, going on.</summary>
public class UpgradeShopTests
{
	/// <summary>The shop of a chapter, entered from a finished day as the summary's shop button does.</summary>
	static UpgradeInspector OpenShop(int chapter)
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		// Chapter and previous scene are set before the upgrade scene loads, so the shop starts as
		// it would after a finished day of that chapter. The two frames let its start-up run.
		LevelData.Instance.chapter = chapter;
		LevelData.Instance.previousLevel = "RCGame";
		Application.LoadLevel(UpgradeScene.Name);
		EngineHost.RunFrames(2);
		return UpgradeInspector.Instance;
	}

	/// <summary>
	/// Type 2 buttons sit under the furniture group and every other type under the ingredients
	/// group. A button is found by the name Category{type}_{index}, so CategoryButton(0, 2) looks
	/// for Category0_2.
	/// </summary>
	static GameObject CategoryButton(int type, int index)
	{
		GameObject group = type == 2 ? UpgradeInspector.Instance.FurnitureGroup : UpgradeInspector.Instance.IngredientsGroup;
		return group.transform.Find("Category" + type + "_" + index).gameObject;
	}

	/// <summary>Taps a category button and waits for the window to show its selected level.</summary>
	static void Open(GameObject button, string handler)
	{
		button.SendMessage(handler);
		// The 0.6 seconds cover the window's slide in. Tests check that it has arrived by its y
		// position being 0.
		EngineHost.RunSeconds(0.6f);
	}

	static List<string> SavedKeys()
	{
		// Upgrade keys are saved per player, under UpgradeKeys followed by the player index, so
		// this reads the slot the shop writes.
		return ES2.LoadList<string>("UpgradeKeys" + GameData.Instance.playerIndex);
	}

	[Fact]
	public void AnIngredientIsBoughtWithCoinsAndItsTimerIsStoredAndSaved()
	{
		UpgradeInspector shop = OpenShop(0);
		GameData data = GameData.Instance;
		// Chapter 0 sells three ingredients and three drinks.
		Assert.True(CategoryButton(0, 2).activeSelf);
		Assert.False(CategoryButton(0, 3).activeSelf);

		Open(CategoryButton(0, 0), "IngredientsButtonPressed");
		Assert.Equal(0f, shop.currentUpgradeDetailsWindow.transform.position.y);
		Assert.Equal("Noodle Level 1", shop.ItemName.text);
		Assert.Equal("1000", shop.PriceTextGold.text);
		Assert.False(shop.DiamondPurchaseButton.activeSelf);

		shop.gameObject.SendMessage("PurchaseButtonGoldPressed");
		EngineHost.RunFrames(2);
		// The reset save holds 10000 coins, so the 1000 price leaves 9000. One key is added, and
		// the saved list equals the in-memory one.
		Assert.Equal(9000, (int)data.money);
		Assert.Single(data.UpgradeKeys);
		Assert.Equal(data.UpgradeKeys, SavedKeys());
		DateTime due = DateTime.Parse(data.UpgradeTime[0]);
		// The end time is stored as a date string about 30 seconds ahead. The window swaps the buy
		// button for a finish-now price of 1 and a bar showing 29s, and the item stays unbought
		// until the timer ends.
		Assert.InRange((due - DateTime.Now).TotalSeconds, 25, 30);
		Assert.False(shop.GoldPurchaseButton.activeSelf);
		Assert.True(shop.NormalFinishNowButton.activeSelf);
		Assert.Equal("1", shop.NormalFinishNowButton.GetComponentInChildren<tk2dTextMesh>().text);
		Assert.True(shop.NormalLoadingBar.activeSelf);
		Assert.Equal("29s", shop.NormalLoadingBar.GetComponent<UpgradeLoadingBar>().remainingTime.text);
		Assert.False(data.purchasedIngredients[0][0, 0]);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void APurchaseWithoutEnoughCoinsOrDiamondsIsRefused()
	{
		UpgradeInspector shop = OpenShop(1);
		GameData data = GameData.Instance;
		data.money = 500;
		data.diamond = 2;

		// The first drink's level 1 is bought from the start, so level 2 is offered.
		Open(CategoryButton(1, 0), "IngredientsButtonPressed");
		Assert.Equal("Coffee Level 2", shop.ItemName.text);
		// Coffee level 2 costs more than the 500 coins held, so this press must change nothing.
		shop.gameObject.SendMessage("PurchaseButtonGoldPressed");
		shop.gameObject.SendMessage("CloseCelebrityUpgradeWindow");
		EngineHost.RunSeconds(0.6f);

		Open(GameObject.Find("Celebrity"), "CelebrityButtonPressed");
		Assert.Equal(0f, shop.currentCelebrityUpgradeDetailsWindow.transform.position.y);
		// Three diamonds are needed against two held. The diamond press is refused as well: it
		// plays the wrong sound and leaves the diamond buy button shown.
		Assert.Equal("3", shop.PriceTextDiamondCelebrity.text);
		shop.gameObject.SendMessage("PurchaseButtonDiamondPressed");
		EngineHost.RunFrames(2);

		Assert.Equal(500, (int)data.money);
		Assert.Equal(2, (int)data.diamond);
		Assert.Empty(data.UpgradeKeys);
		Assert.Contains("wrong_sound", AudioController.Played);
		Assert.True(shop.CelebrityDiamondPurchaseButton.activeSelf);
	}

	[Fact]
	public void AfterTheCelebrityWindowADrinkCostsOnlyItsOwnPrice()
	{
		UpgradeInspector shop = OpenShop(1);
		GameData data = GameData.Instance;
		data.money = 10000;
		Open(GameObject.Find("Celebrity"), "CelebrityButtonPressed");
		shop.gameObject.SendMessage("CloseCelebrityUpgradeWindow");
		EngineHost.RunSeconds(0.6f);

		Open(CategoryButton(1, 0), "IngredientsButtonPressed");
		// The price is read from the window rather than fixed, so the check is that the earlier
		// celebrity window adds nothing to the drink's charge.
		int price = int.Parse(shop.PriceTextGold.text);
		shop.gameObject.SendMessage("PurchaseButtonGoldPressed");
		EngineHost.RunFrames(2);
		Assert.Equal(10000 - price, (int)data.money);
		Assert.Single(data.UpgradeKeys);
	}

	[Fact]
	public void ADecorationWhoseTimerHasRunOutIsCompletedOnceByThePoll()
	{
		UpgradeInspector shop = OpenShop(0);
		GameData data = GameData.Instance;
		data.money = 20000;
		shop.gameObject.SendMessage("ShowFurnitureScreen");
		Open(CategoryButton(2, 0), "IngredientsButtonPressed");
		Assert.Equal("8000", shop.PriceTextGold.text);
		shop.gameObject.SendMessage("PurchaseButtonGoldPressed");
		// Two seconds cover the purchase: 20000 less the 8000 price leaves 12000, and the
		// decoration stays unbought while its timer runs.
		EngineHost.RunSeconds(2f);
		Assert.Equal(12000, (int)data.money);
		Assert.Single(data.UpgradeKeys);
		Assert.False(data.purchasedItems[0][0, 0]);

		// The stored end time has passed, as after a minute away from the shop.
		data.UpgradeTime[0] = DateTime.Now.AddSeconds(-1).ToString();
		// Three seconds give the shop's poll time to see the past end time. A single completion
		// shows as one count in ItemPurchasedPerChapter, the next level unlocked, keys cleared in
		// memory and in the save, and no coins taken.
		EngineHost.RunSeconds(3f);

		Assert.True(data.purchasedItems[0][0, 0]);
		Assert.True(data.unlockedItems[0][0, 1]);
		Assert.Equal(1, data.ItemPurchasedPerChapter[0]);
		Assert.Empty(data.UpgradeKeys);
		Assert.Empty(SavedKeys());
		Assert.Equal("0_2_0_1", CategoryButton(2, 0).GetComponent<tk2dSprite>().CurrentSpriteName);
		// The window goes on to the next level.
		Assert.Equal("10000", shop.PriceTextGold.text);
		Assert.True(shop.GoldPurchaseButton.activeSelf);
		Assert.Equal(12000, (int)data.money);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ACelebrityBoughtWithDiamondsIsFinishedNowForItsPrice()
	{
		UpgradeInspector shop = OpenShop(1);
		GameData data = GameData.Instance;
		data.diamond = 10;
		Open(GameObject.Find("Celebrity"), "CelebrityButtonPressed");
		Assert.Equal("3", shop.PriceTextDiamondCelebrity.text);
		shop.gameObject.SendMessage("PurchaseButtonDiamondPressed");
		EngineHost.RunFrames(2);
		// 10 less the price of 3 leaves 7. The celebrity is held on a timer and not yet marked
		// purchased.
		Assert.Equal(7, (int)data.diamond);
		Assert.Single(data.UpgradeKeys);
		Assert.True(shop.CelebrityFinishNowButton.activeSelf);
		Assert.False(data.PurchasedArtists[1]);

		shop.gameObject.SendMessage("FinishItemImmediately");
		EngineHost.RunSeconds(2f);

		// Finishing now takes one more diamond, from 7 to 6, both in memory and in the diamond0
		// save, and marks chapter 1's artist purchased.
		Assert.Equal(6, (int)data.diamond);
		Assert.Equal(6, ES2.Load<int>("diamond0"));
		Assert.True(data.PurchasedArtists[1]);
		Assert.Equal(1, data.ItemPurchasedPerChapter[1]);
		Assert.Empty(data.UpgradeKeys);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData("RCGame", 0, 1, 0, "RCGame", 2)]
	[InlineData("RCGame", 0, 2, 1, "RCCutscene", 3)]
	[InlineData("RCGame", 0, 10, 9, "RCDishes", 10)]
	[InlineData("RCGame", 1, 20, 39, "RCWorldMap", 20)]
	[InlineData("RCGame", 4, 20, 99, "RCEnding", 20)]
	[InlineData("RCWorldMap", 2, 5, 44, "RCWorldMap", 5)]
	public void NextGoesThroughTheLoadingScreenToTheSceneTheRulesGive(string from, int chapter, int level, int levelIndex, string scene, int nextLevel)
	{
		// Each row gives the previous scene, chapter, day and level index (20 per chapter plus the
		// day minus 1, as 39 for chapter 1 day 20), then the scene to reach and the day held
		// after. From RCGame in these rows the day goes up by one below day 20 and stays at 20;
		// from RCWorldMap it is kept.
		UpgradeInspector shop = OpenShop(chapter);
		LevelData.Instance.previousLevel = from;
		LevelData.Instance.level = level;
		LevelData.Instance.levelIndex = levelIndex;

		shop.gameObject.SendMessage("OnNextLevel");
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		// The test requires the target scene to be reached within the bound given as the second
		// argument.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == scene, 60));
		Assert.Equal(nextLevel, LevelData.Instance.level);
	}

	[Fact]
	public void WithTwoLevelsOpenAPressBuysOnlyTheLevelShown()
	{
		UpgradeInspector shop = OpenShop(0);
		GameData data = GameData.Instance;
		// A save in which the noodle's first two levels are open and neither is bought.
		data.unlockedIngredients[0][0, 1] = true;
		Open(CategoryButton(0, 0), "IngredientsButtonPressed");
		int price = int.Parse(shop.PriceTextGold.text);

		shop.gameObject.SendMessage("PurchaseButtonGoldPressed");
		EngineHost.RunFrames(2);
		Assert.Single(data.UpgradeKeys);
		Assert.Equal(10000 - price, (int)data.money);
	}
}
