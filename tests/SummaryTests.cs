/*
 * Ends a restaurant day and checks the summary screen and what it leads to. Restaurant.LoadDay
 * brings in the chosen day. EndDay then writes the takings, expenses, reputation star and tea left
 * into LevelController and the Ocha object, forces the End state through TFSM and waits 4 seconds
 * for the summary to appear. Results are checked both on GameData and in ES2. The per-day arrays
 * are indexed by levelIndex, which is chapter * 20 + day - 1, so day 10 of chapter 0 sits at index
 * 9. Further tests cover the scene chosen after the summary, the video and shop buttons, the
 * starter pack purchase and the rate-us prompt.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Restaurant;

/// <summary>A day's end in RCGame: the summary (stars, savings, the next scene), the starter pack and the rate-us prompt.</summary>
public class SummaryTests
{
	/// <summary>Ends the day with these takings and tea left, as the day's last state does, and lets the stars appear.</summary>
	static SummaryScreenController EndDay(float earned, float expenses, bool repStar, int tea)
	{
		LevelController level = LevelController.Instance;
		level.moneyEarned = earned;
		level.expenses = expenses;
		level.repStarAcquired = repStar;
		// The tea left is counted into the day's total; the first test shows 4 tea adding 400, so
		// 100 each.
		GameObject.FindGameObjectWithTag("Ocha").GetComponent<Ocha>().ingredientQuantity = tea;
		// Setting End directly skips the rest of the day; the 4 seconds let the summary and its
		// stars appear.
		TFSM.Instance.SetState(level, typeof(LevelController.End));
		EngineHost.RunSeconds(4f);
		return Object.FindObjectOfType<SummaryScreenController>();
	}

	static string Score(SummaryScreenController summary, int line)
	{
		return summary.scores[line].GetComponent<tk2dTextMesh>().text;
	}

	[Fact]
	public void TheSummaryShowsTheDayAwardsItsStarsAndSavesIt()
	{
		LoadDay(0, 10);
		GameData data = GameData.Instance;
		SummaryScreenController summary = EndDay(6000f, 300f, true, 4);

		// Profit 6,000 + 400 for the tea left beats day 10's 5,500: three stars.
		Assert.Equal(new[] { "6300", "-300", "+400", "6400", "6400", "¥16400", "10" }, Enumerable.Range(0, 7).Select(i => Score(summary, i)));
		Assert.Equal("perfect", summary.topText.GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.True(summary.bright1.activeSelf && summary.bright2.activeSelf && summary.bright3.activeSelf);
		// The day's 6400 is added to the 10000 starting money, giving 16400, and is recorded as
		// accumulated earnings.
		Assert.Equal(16400, (int)data.money);
		Assert.Equal(6400, (int)data.accumulativeMoneyEarned);
		Assert.Equal(6400, ES2.Load<int>("accumulativeMoneyEarned"));
		Assert.Equal(3, (int)data.star);
		Assert.Equal(3, ES2.LoadArray<int>("levelStarCollected0")[9]);
		Assert.Equal(6400, ES2.LoadArray<int>("levelHighScore0")[9]);
		// Finishing index 9 unlocks index 10, the next day, and also the first mini game.
		Assert.True(ES2.LoadArray<bool>("unlockedLevels0")[10]);
		Assert.True(data.unlockedMiniGames[0]);
		// The first three-star day pays a diamond.
		Assert.Equal(11, (int)data.diamond);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(2000f, 2)]
	[InlineData(2001f, 3)]
	public void TheThirdStarNeedsAProfitAboveTheDaysRequirement(float earned, int stars)
	{
		// Day 3 is index 2; with its requirement at 2000, a profit of exactly 2000 gives only two
		// stars and 2001 gives three.
		LoadDay(0, 3);
		EndDay(earned, 0f, true, 0);
		Assert.Equal(stars, GameData.Instance.levelStarCollected[2]);
		Assert.Equal(stars, (int)GameData.Instance.star);
	}

	[Fact]
	public void StarsNeverGoDown()
	{
		LoadDay(0, 3);
		GameData data = GameData.Instance;
		data.levelStarCollected[2] = 3;
		data.star = 3;
		// A 500 profit earns fewer stars than the stored three. The top text drops to good_job,
		// but the stars and the diamonds stay where they were. The high score of 500 is still
		// expected to be written.
		EndDay(500f, 0f, true, 0);

		Assert.Equal("good_job", Object.FindObjectOfType<SummaryScreenController>().topText.GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal(3, data.levelStarCollected[2]);
		Assert.Equal(3, (int)data.star);
		Assert.Equal(10, (int)data.diamond);
		Assert.Equal(500, data.levelHighScore[2]);
	}

	[Theory]
	[InlineData("OnNextLevel", 0, 1, "RCGame", 2)]
	[InlineData("OnNextLevel", 0, 2, "RCCutscene", 3)]
	[InlineData("OnNextLevel", 0, 10, "RCDishes", 10)]
	[InlineData("OnNextLevel", 1, 20, "RCWorldMap", 20)]
	[InlineData("OnNextLevel", 4, 20, "RCEnding", 20)]
	[InlineData("OnNextLevel", 6, 20, "RCWorldMap", 20)]
	[InlineData("OnRetry", 0, 5, "RCGame", 5)]
	public void TheSummaryGoesOnToTheSceneTheRulesGive(string button, int chapter, int day, string scene, int nextDay)
	{
		// Worked cases: chapter 0 day 2 goes to RCCutscene, day 10 goes to RCDishes, and day 20
		// goes to the world map or, in chapter 4, to RCEnding. After a chapter's day 20 the level
		// stays at 20, yet levelIndex still goes up by one. Retry keeps both the day and the
		// index.
		LoadDay(chapter, day);
		int levelIndex = LevelData.Instance.levelIndex;
		SummaryScreenController summary = EndDay(100f, 0f, false, 0);
		Assert.Empty(EngineHost.Errors);

		summary.gameObject.SendMessage(button);
		EngineHost.RunFrames(1);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(nextDay, LevelData.Instance.level);
		Assert.Equal(button == "OnRetry" ? levelIndex : levelIndex + 1, LevelData.Instance.levelIndex);
	}

	[Fact]
	public void TheVideoButtonAsksTheAdsAndTheShopButtonOpensTheUpgradeShop()
	{
		LoadDay(0, 3);
		SummaryScreenController summary = EndDay(100f, 0f, false, 0);

		summary.gameObject.SendMessage("OnVideoButton");
		// The ad request is made, but no video comes back, so a notification shows and no diamond
		// is given.
		Assert.Contains("video", VideoAds.Requests);
		Assert.True(summary.notificationObject.activeSelf);
		Assert.Equal("Video is\nnot available", summary.notificationText.text);
		Assert.Equal(10, (int)GameData.Instance.diamond);
		summary.gameObject.SendMessage("OnCloseNotif");

		summary.gameObject.SendMessage("OnShopPress");
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == UpgradeScene.Name, 60));
		// The shop remembers RCGame as the scene it was opened from.
		Assert.Equal("RCGame", LevelData.Instance.previousLevel);
		Assert.NotNull(UpgradeInspector.Instance);
	}

	[Fact]
	public void TheStarterPackIsGrantedOnlyOncePaid()
	{
		LoadDay(0, 7);
		GameData data = GameData.Instance;
		SummaryScreenController summary = EndDay(100f, 0f, false, 0);
		StarterPackController pack = Object.FindObjectOfType<StarterPackController>();
		Assert.Equal("StarterPack-1", pack.currentSprite.CurrentSpriteName);
		int money = (int)data.money;

		pack.gameObject.SendMessage("OnGetStarterPack");
		EngineHost.RunFrames(3);
		// Without approval the billing store gets exactly one request, for a product ending in
		// .pack1, and nothing is granted.
		Assert.EndsWith(".pack1", Assert.Single(StoreBilling.Requests));
		Assert.Equal(money, (int)data.money);
		Assert.False(data.isBoughtStarterPack1);
		// Written as pack != null, not Assert.NotNull, so Unity's overloaded equality, which
		// reports destroyed objects as null, decides the result.
		Assert.True(pack != null);

		StoreBilling.ApproveNextPurchasesForTest(true);
		pack.gameObject.SendMessage("OnGetStarterPack");
		EngineHost.RunFrames(3);
		// An approved purchase grants 200000 money, sets diamonds to 40 and tea to 20, saves them,
		// updates the diamond score line and destroys the pack.
		Assert.Equal(money + 200000, (int)data.money);
		Assert.Equal(40, (int)data.diamond);
		Assert.Equal(20, data.OchaQuantity);
		Assert.True(ES2.Load<bool>("isBoughtStarterPack10"));
		Assert.Equal(20, ES2.Load<int>("OchaQuantity0"));
		Assert.Equal("Purchase success!", summary.notificationText.text);
		Assert.Equal("40", Score(summary, 6));
		Assert.True(pack == null);
	}

	[Fact]
	public void TheRateUsPromptEveryFifthDayClosesOrRatesAndThenStaysAway()
	{
		LoadDay(0, 3);
		GameData data = GameData.Instance;
		// A counter of 4 makes this day the fifth finished one, which brings up the prompt.
		data.finishedLevelCounter = 4;
		SummaryScreenController summary = EndDay(100f, 0f, false, 0);
		RateUsController prompt = Object.FindObjectOfType<RateUsController>();
		prompt.gameObject.SendMessage("OnCloseButton");
		EngineHost.RunFrames(1);
		// Closing removes the prompt but does not mark the game as rated, so the prompt can come
		// back.
		Assert.True(prompt == null);
		Assert.False(data.isAlreadyRateUs);

		summary.gameObject.SendMessage("OnRetry");
		EngineHost.RunFrames(2);
		// After the retry the counter is set back to 4 so the next day is again a fifth one.
		data.finishedLevelCounter = 4;
		summary = EndDay(100f, 0f, false, 0);
		prompt = Object.FindObjectOfType<RateUsController>();
		prompt.gameObject.SendMessage("OnRatePress");
		EngineHost.RunFrames(1);
		Assert.True(prompt == null);
		// Rating opens the store link exactly once and saves the rated flag for profile 0.
		Assert.Equal(new[] { PremiumShopController.STOREURL }, EngineHost.OpenedUrls);
		Assert.True(ES2.Load<bool>("isAlreadyRateUs0"));

		summary.gameObject.SendMessage("OnRetry");
		EngineHost.RunFrames(2);
		data.finishedLevelCounter = 4;
		EndDay(100f, 0f, false, 0);
		// Once the game is rated, a fifth day no longer brings up the prompt.
		Assert.Null(Object.FindObjectOfType<RateUsController>());
		Assert.Empty(EngineHost.Errors);
	}
}
