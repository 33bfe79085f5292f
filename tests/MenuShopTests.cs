/*
 * Checks the menu's daily reward calendar, premium shop, free stuff page, social buttons and
 * reminders. Each test sends button messages and reads GameData, the slot 0 ES2 keys, and the
 * lists recorded by StoreBilling, PlayGamesPlatform, TwitterShare, LocalNotifications and
 * EngineHost. Here OpenMenu reaches the menu through the splash's start button, and on a returning
 * player's new day the calendar is open right after that. Store purchases fail in these tests
 * until StoreBilling.ApproveNextPurchasesForTest(true) is called.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>The main menu's shops and services: daily reward, premium shop, free stuff, social, notifications.</summary>
public class MenuShopTests
{
	/// <summary>Splash, then start: the menu of profile 0 as its save left it.</summary>
	static MainMenuController OpenMenu()
	{
		// These tests reach the menu through the splash's start button; eight frames let the menu
		// and any calendar start up.
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunSeconds(0.5f);
		GameObject.Find("SplashScreen").SendMessage("OnStartGame");
		EngineHost.RunFrames(8);
		return MainMenuController.Instance;
	}

	/// <summary>A returning player whose calendar was last checked yesterday.</summary>
	static void SaveReturningPlayer(int dailyBonusCounter, bool[] claimed)
	{
		// Dates come from the clock at run time. Day and month are both taken from yesterday, so
		// today counts as a new day even across a month boundary. No bonus is left available, and
		// claimed marks the days already taken.
		System.DateTime yesterday = System.DateTime.Now.AddDays(-1);
		ES2.Save(false, "firstTimePlay0");
		ES2.Save(yesterday.Day, "lastCheckedDay0");
		ES2.Save(yesterday.Month, "lastCheckedMonth0");
		ES2.Save(dailyBonusCounter, "dailyBonusCounter0");
		ES2.Save(new bool[7], "isBonusAvailable0");
		ES2.Save(claimed, "isBonusClaimed0");
	}

	/// <summary>Presses a button wired to a handler (as a tk2d button does); the store answers in two frames.</summary>
	static void Press(Component target, string handler)
	{
		// Two frames run after every press, even where nothing answers, so each step sees the same
		// timing.
		target.gameObject.SendMessage(handler);
		EngineHost.RunFrames(2);
	}

	/// <summary>The one popup on screen.</summary>
	static PopUpController Popup()
	{
		// Single throws when there is no popup or more than one, so every use also checks that
		// exactly one popup is open.
		return Object.FindObjectsOfType(typeof(PopUpController)).Cast<PopUpController>().Single();
	}

	static string PopupText()
	{
		return Popup().popupText.GetComponent<tk2dTextMesh>().text;
	}

	static PremiumShopController OpenPremiumShop()
	{
		// FindObjectOfType returns null here if the shop did not open.
		MainMenuController menu = OpenMenu();
		Press(menu, "OnPremium");
		return Object.FindObjectOfType<PremiumShopController>();
	}

	[Fact]
	public void AReturningPlayerGetsTheDailyRewardOfTheNewDay()
	{
		Host.Reset();
		// Counter 2 with days 1 and 2 claimed. The new day moves the counter to 3 and offers day
		// 3, whose claim button is index 2. Day 4 stays locked, and day 2's tick, index 1, is
		// shown.
		SaveReturningPlayer(2, new[] { true, true, false, false, false, false, false });
		OpenMenu();

		DailyRewardController reward = Object.FindObjectOfType<DailyRewardController>();
		Assert.Equal(3, GameData.Instance.dailyBonusCounter);
		Assert.True(reward.claimButton[2].activeSelf);
		Assert.False(reward.claimButton[3].activeSelf);
		Assert.True(reward.checkList[1].activeSelf);
		// Opening the menu for a returning player leaves exactly one reminder pending, 48 hours
		// ahead.
		Assert.Equal(48.0, Assert.Single(LocalNotifications.Pending).delay.TotalHours);
		int diamonds = (int)GameData.Instance.diamond;

		// The claim message takes the 1-based day, while the arrays are 0-based: claiming 3 adds
		// one diamond, hides claimButton[2] and ticks checkList[2].
		reward.gameObject.SendMessage("OnButtonClaim", 3);
		Assert.Equal(diamonds + 1, (int)GameData.Instance.diamond);
		Assert.False(reward.claimButton[2].activeSelf);
		Assert.True(reward.checkList[2].activeSelf);
		Assert.Equal(diamonds + 1, ES2.Load<int>("diamond0"));
		// The claim also saves the new diamond count and today's date to slot 0.
		Assert.Equal(System.DateTime.Now.Day, ES2.Load<int>("lastCheckedDay0"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AClaimedDayIsNotOfferedAgainTheSameDay()
	{
		Host.Reset();
		SaveReturningPlayer(0, new bool[7]);
		MainMenuController menu = OpenMenu();
		// Day 1 of a fresh cycle is claimed through the calendar that opened with the menu.
		Object.FindObjectOfType<DailyRewardController>().gameObject.SendMessage("OnButtonClaim", 1);
		int money = (int)GameData.Instance.money;

		// Escape closes the calendar. Reopening it from the menu on the same day offers no claim
		// and pays nothing more.
		EngineHost.KeyUp(KeyCode.Escape);
		EngineHost.RunFrames(1);
		Assert.Null(Object.FindObjectOfType<DailyRewardController>());
		Press(menu, "OnDailyReward");
		EngineHost.RunFrames(4);

		DailyRewardController reward = Object.FindObjectOfType<DailyRewardController>();
		// The counter stays at 1 because today's date was already saved by the claim.
		Assert.Equal(1, GameData.Instance.dailyBonusCounter);
		Assert.True(reward.checkList[0].activeSelf);
		Assert.DoesNotContain(reward.claimButton, button => button.activeSelf);
		Assert.Equal(money, (int)GameData.Instance.money);
	}

	[Fact]
	public void AfterTheSeventhDayIsClaimedTheCycleRestarts()
	{
		Host.Reset();
		// Counter 7 with all seven days claimed: the new day wraps to counter 1, offers only day
		// 1, clears every tick and saves an all-false claimed array.
		SaveReturningPlayer(7, Enumerable.Repeat(true, 7).ToArray());
		OpenMenu();

		DailyRewardController reward = Object.FindObjectOfType<DailyRewardController>();
		Assert.Equal(1, GameData.Instance.dailyBonusCounter);
		Assert.Equal(new[] { true, false, false, false, false, false, false }, reward.claimButton.Select(b => b.activeSelf));
		Assert.DoesNotContain(reward.checkList, tick => tick.activeSelf);
		Assert.Equal(new bool[7], ES2.LoadArray<bool>("isBonusClaimed0"));
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheFailureAndGrantsNothing()
	{
		Host.Reset();
		PremiumShopController shop = OpenPremiumShop();
		int diamonds = (int)GameData.Instance.diamond;

		// IAP1 first asks for confirmation, naming 50 Diamonds; OK sends a single store request
		// whose product id ends in .diamonds1.
		Press(shop, "OnBuyIAP1");
		Assert.Contains("50 Diamonds", PopupText());
		Press(Popup(), "OnButton0Press");
		Assert.EndsWith(".diamonds1", Assert.Single(StoreBilling.Requests));
		// Without approval, the store reports failure: the failure text replaces the confirmation
		// and no diamonds are added.
		Assert.Equal(Localization.Get("popupIAPFailed"), PopupText());
		Assert.Equal(diamonds, (int)GameData.Instance.diamond);
		Press(Popup(), "OnButton1Press");
		Assert.True(shop.backButton.activeSelf);

		// Restore fails the same way and hides the processing page again.
		Press(shop, "OnRestorePurchase");
		Assert.Equal(Localization.Get("popupRestoreFailed"), PopupText());
		Assert.False(shop.processingPage.activeSelf);
		Press(Popup(), "OnButton1Press");
		Assert.Equal(diamonds, (int)GameData.Instance.diamond);

		// The shop's links: the daily reward and free stuff pages take its place; the back key
		// closes the calendar.
		Press(shop, "OnDailyBonusPress");
		Assert.NotNull(Object.FindObjectOfType<DailyRewardController>());
		Assert.Null(Object.FindObjectOfType<PremiumShopController>());
		// Escape closes the calendar opened from the shop and leaves no popup; the shop is then
		// reopened from the menu to reach free stuff.
		EngineHost.KeyUp(KeyCode.Escape);
		EngineHost.RunFrames(1);
		Assert.Null(Object.FindObjectOfType<DailyRewardController>());
		Assert.Empty(Object.FindObjectsOfType(typeof(PopUpController)));
		Press(MainMenuController.Instance, "OnPremium");
		Press(Object.FindObjectOfType<PremiumShopController>(), "OnFreeStuff");
		Assert.NotNull(Object.FindObjectOfType<FreeStuffController>());
		Assert.Null(Object.FindObjectOfType<PremiumShopController>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void APaidPurchaseGrantsThatProductsAmount()
	{
		Host.Reset();
		PremiumShopController shop = OpenPremiumShop();
		// Approval is set before any purchase is confirmed, so every request in this test
		// succeeds.
		StoreBilling.ApproveNextPurchasesForTest(true);
		int diamonds = (int)GameData.Instance.diamond;
		int money = (int)GameData.Instance.money;

		// IAP2 and IAP6 together add 100 diamonds and 500000 money; only their combined effect is
		// checked.
		Press(shop, "OnBuyIAP2");
		Press(Popup(), "OnButton0Press");
		Assert.Equal(Localization.Get("popupIAPSuccess"), PopupText());
		Press(Popup(), "OnButton1Press");
		Press(shop, "OnBuyIAP6");
		Press(Popup(), "OnButton0Press");
		Press(Popup(), "OnButton1Press");
		// Remove ads is not closed afterwards; its result is read from GameData and the
		// removedAds0 key.
		Press(shop, "OnRemoveAds");
		Press(Popup(), "OnButton0Press");

		Assert.Equal(diamonds + 100, (int)GameData.Instance.diamond);
		Assert.Equal(money + 500000, (int)GameData.Instance.money);
		Assert.Equal(diamonds + 100, ES2.Load<int>("diamond0"));
		Assert.Equal(money + 500000, ES2.Load<int>("money0"));
		Assert.EndsWith(".removeads", StoreBilling.Requests.Last());
		Assert.True(GameData.Instance.hasRemovedAds);
		Assert.True(ES2.Load<bool>("removedAds0"));
	}

	[Fact]
	public void TheConverterTradesADiamondAndRefusesWithoutOne()
	{
		Host.Reset();
		// One diamond and 1000 money. One conversion leaves 0 diamonds and 7000 money, so one
		// diamond buys 6000. The second conversion finds no diamond and changes nothing, in the
		// save as well.
		ES2.Save(1, "diamond0");
		ES2.Save(1000, "money0");
		PremiumShopController shop = OpenPremiumShop();

		Press(shop, "OnConvertDiamond");
		Assert.True(shop.converterWindow.activeSelf);
		Press(shop, "OnYesConvert");
		Assert.Equal(0, (int)GameData.Instance.diamond);
		Assert.Equal(7000, (int)GameData.Instance.money);
		Press(shop, "OnYesConvert");
		Assert.Equal(0, (int)GameData.Instance.diamond);
		Assert.Equal(7000, ES2.Load<int>("money0"));
	}

	[Fact]
	public void TheRateBonusIsPaidOnceAlsoAfterARestart()
	{
		// The save folder is kept so the second half can restart the game on the same save.
		string save = Host.Reset();
		PremiumShopController shop = OpenPremiumShop();
		int diamonds = (int)GameData.Instance.diamond;

		// The first rate press pays one diamond and shows a popup. The second press opens the page
		// again, for two URLs in all, but pays nothing and shows no popup.
		Press(shop, "OnRatePress");
		Assert.Equal(Localization.Get("popupReceiveBonusDiamond"), PopupText());
		Press(Popup(), "OnButton1Press");
		Press(shop, "OnRatePress");

		Assert.Equal(diamonds + 1, (int)GameData.Instance.diamond);
		Assert.Equal(2, EngineHost.OpenedUrls.Count);
		Assert.Empty(Object.FindObjectsOfType(typeof(PopUpController)));

		// After a restart on the same folder, the paid flag is read back from the save, so the
		// press still pays nothing.
		Host.Reset(save);
		Press(OpenPremiumShop(), "OnRatePress");
		Assert.Equal(diamonds + 1, (int)GameData.Instance.diamond);
		Assert.Empty(Object.FindObjectsOfType(typeof(PopUpController)));
	}

	[Fact]
	public void AFollowLinkPaysItsDiamondOnceAndOpensThePage()
	{
		Host.Reset();
		MainMenuController menu = OpenMenu();
		Press(menu, "OnFreeStuff");
		FreeStuffController page = Object.FindObjectOfType<FreeStuffController>();
		int diamonds = (int)GameData.Instance.diamond;

		// The first press pays one diamond, sets hasTwitter9GAGBonus0 and saves the diamonds; the
		// second press shows the already-received popup. Each press opens the page, so two URLs
		// are recorded.
		Press(page, "OnTwitter9GAGPress");
		Assert.Equal(diamonds + 1, (int)GameData.Instance.diamond);
		Assert.True(ES2.Load<bool>("hasTwitter9GAGBonus0"));
		Assert.Equal(diamonds + 1, ES2.Load<int>("diamond0"));
		Assert.Equal(Localization.Get("popupReceiveBonusDiamond"), PopupText());
		Press(Popup(), "OnButton1Press");

		Press(page, "OnTwitter9GAGPress");
		Assert.Equal(Localization.Get("popupAlreadyReceiveBonus"), PopupText());
		Assert.Equal(diamonds + 1, (int)GameData.Instance.diamond);
		Assert.Equal(new[] { "https://twitter.com/examplepublishergame", "https://twitter.com/examplepublishergame" }, EngineHost.OpenedUrls);
		Press(Popup(), "OnButton1Press");

		// Back from free stuff leads to the premium shop, not the menu.
		Press(page, "OnBackButtonPress");
		Assert.NotNull(Object.FindObjectOfType<PremiumShopController>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GooglePlaySignInFailsAndTheMenuSaysSo()
	{
		Host.Reset();
		MainMenuController menu = OpenMenu();
		Press(menu, "OnSocialPlatformButton");
		GPGUIController page = Object.FindObjectOfType<GPGUIController>();
		// The social page starts signed out and shows only the login button.
		Assert.True(page.buttonLogin.activeSelf);
		Assert.False(page.buttonLogout.activeSelf);

		Press(page, "OnButtonLogin");
		Press(page, "OnButtonAchievement");
		Press(page, "OnButtonLeaderboard");
		// The start's silent sign-in, then each press asks again; nobody is signed in, so no UI opens.
		Assert.Equal(new[] { "Authenticate", "Authenticate", "Authenticate", "Authenticate" }, PlayGamesPlatform.Requests);
		Assert.True(page.buttonLogin.activeSelf);
		Assert.False(page.buttonLogout.activeSelf);

		// The post fails: the menu shows a popup it leaves blank.
		Press(menu, "OnPostTwitter");
		Assert.Single(TwitterShare.Posts);
		Assert.Equal("", PopupText());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheMenuSchedulesTheReminders()
	{
		Host.Reset();
		OpenMenu();

		// A fresh save schedules two repeating reminders, 48 and 7 hours ahead, in that order.
		Assert.Equal(new[] { 48.0, 7.0 }, LocalNotifications.Pending.Select(n => n.delay.TotalHours));
		Assert.All(LocalNotifications.Pending, n => Assert.True(n.repeats));
	}
}
