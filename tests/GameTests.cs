/*
 * Plays restaurant days in the game scene through the statically imported Restaurant helpers
 * (Drag, Tap, SlotOf and the fixed table and trash-can points), then checks money, reputation,
 * stock, saved values and scene changes. Most tests load a day, press Go and wait for Begin, take
 * customers as they spawn, hand each one the menu, build a bowl from the order string and drag the
 * bowl or a drink onto the customer. The order string holds twelve digit counts for the first
 * twelve ingredient slots, followed by digits for later slots that are each added once when
 * nonzero. Two tests instead mark purchased upgrades and set the level in LevelData before loading
 * the game scene themselves.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Xunit;
using static Restaurant;

/// <summary>A restaurant day in RCGame: loadout, service, customers, cooking, drinks, the day's end.</summary>
public class GameTests
{
	/// <summary>The chosen day, lasting the given seconds.</summary>
	static LevelController LoadDay(int chapter, int level, int seconds = 120)
	{
		// Restaurant is named in full because, inside this class, the bare name LoadDay binds to
		// this method and would call itself. The day length is set on the returned object, and the
		// controller is then read from LevelController.Instance.
		Restaurant.LoadDay(chapter, level).gameTimeInSecond = seconds;
		return LevelController.Instance;
	}

	/// <summary>Go, the camera zoom, ready/go: service has begun.</summary>
	static void StartService(LevelController level)
	{
		level.gameObject.SendMessage("OnGoPress");
		// A newspaper day stays in Intro until the paper is clicked, so this helper is used on
		// other days.
		Assert.True(EngineHost.RunUntil(() => level.CurrentState is LevelController.Begin, 300));
	}

	/// <summary>A bowl of that size on the table with the recipe's ingredients, the broth last.</summary>
	static Bowl MakeBowl(string size, string recipe)
	{
		Drag(GameObject.Find("BowlSlot_" + size).transform.position, BowlOnTable);
		// Digits 0 to 11 are counts, each dragged that many times from its slot: "110000000000000"
		// drags noodles once and beef once. The i < 12 check leaves later slots to the second
		// loop, which adds each one once when its digit is not 0.
		for (int i = 0; i < recipe.Length; i++)
			for (int n = 0; n < recipe[i] - '0'; n++)
				if (i < 12) Drag(SlotOf(i), BowlOnTable);
		for (int i = 12; i < recipe.Length; i++)
			if (recipe[i] != '0') Drag(SlotOf(i), BowlOnTable);
		// The bowl is read from the serving table after the last drag, so the caller gets the one
		// just built even when an earlier bowl was thrown away.
		return UnityEngine.Object.FindObjectOfType<ServingTable>().theBowl.GetComponent<Bowl>();
	}

	/// <summary>Hands the menu and waits for the order.</summary>
	static void TakeOrder(CustomerController customer)
	{
		Tap(customer.transform.position);
		Assert.True(EngineHost.RunUntil(() => customer.hasOrdered, 300));
	}

	static Bowl Serve(CustomerController customer, string recipe = null)
	{
		Bowl bowl = MakeBowl(customer.orderBowlSize, recipe ?? customer.customerOrder);
		Drag(BowlOnTable, customer.transform.position);
		return bowl;
	}

	/// <summary>Opens the drink tray, drags the ordered drink to the customer, closes the tray.</summary>
	static void ServeDrink(CustomerController customer)
	{
		GameObject tray = GameObject.Find("DrinkTray");
		tray.SendMessage("OnDrinkButtonPress");
		EngineHost.RunSeconds(0.2f);
		Drag(GameObject.Find("DrinkSlot" + customer.drinkIndex).transform.position, customer.transform.position);
		tray.SendMessage("OnDrinkButtonPress");
		EngineHost.RunSeconds(0.2f);
	}

	/// <summary>
	/// Returns the first customer in the scene that is not yet in seen and adds it, so repeated
	/// calls with one list step through arrivals. When several are new, the pick follows
	/// FindObjectsOfType's order.
	/// </summary>
	static CustomerController NextCustomer(List<CustomerController> seen)
	{
		CustomerController next = null;
		Assert.True(EngineHost.RunUntil(() =>
		{
			foreach (CustomerController c in UnityEngine.Object.FindObjectsOfType(typeof(CustomerController)))
				if (!seen.Contains(c)) { next = c; return true; }
			return false;
		}, 600));
		seen.Add(next);
		return next;
	}

	[Fact]
	public void ADayFromGoToTheSummary()
	{
		// Day 7: the starter pack is offered at the end.
		LevelController level = LoadDay(0, 7, 30);
		UnityEngine.Object.FindObjectOfType<CustomerSpawner>().spawnDelay = 12f;
		Assert.IsType<LevelController.Loadout>(level.CurrentState);
		StartService(level);
		Assert.True(level.gestureObj.activeSelf);

		List<CustomerController> seen = new List<CustomerController>();
		int drinks = 0;
		for (int i = 0; i < 2; i++)
		{
			CustomerController customer = NextCustomer(seen);
			TakeOrder(customer);
			float before = level.moneyEarned;
			Bowl bowl = Serve(customer);
			EngineHost.RunSeconds(1f);
			Assert.True(level.moneyEarned > before, "paid for the bowl");
			if (customer.orderDrink.activeSelf)
			{
				int stock = GameObject.Find("DrinkSlot" + customer.drinkIndex).GetComponent<DrinkSlots>().ingredientQuantity;
				before = level.moneyEarned;
				ServeDrink(customer);
				Assert.True(level.moneyEarned > before, "paid for the drink");
				// Each drink served takes one unit from its slot, checked against the count read
				// before the drag.
				Assert.Equal(stock - 1, GameObject.Find("DrinkSlot" + customer.drinkIndex).GetComponent<DrinkSlots>().ingredientQuantity);
				drinks++;
			}
		}
		Assert.True(drinks > 0);

		// The customer leaves a dirty bowl; a tap clears it.
		Bowl dirty = seen[0].ramen.GetComponent<Bowl>();
		Assert.True(EngineHost.RunUntil(() => dirty.isFinished, 600));
		Tap(dirty.transform.position);
		Assert.False(dirty.gameObject.activeSelf);
		Assert.Equal(2, GameData.Instance.servedCustomerCounter);

		EngineHost.RunSeconds(1f);
		Assert.Equal(level.moneyEarned.ToString(), GameObject.Find("Earnings").GetComponent<tk2dTextMesh>().text);
		// The "0:" timer format only fits under a minute, which the 30-second day keeps; an alpha
		// below 1 on the day background means night is fading in.
		Assert.Equal("0:" + level.gameTimeInSecond.ToString("00"), GameObject.Find("Timer").GetComponent<tk2dTextMesh>().text);
		Assert.True(level.backgroundDay.GetComponent<tk2dSprite>().color.a < 1f, "night falls");

		Assert.True(EngineHost.RunUntil(() => level.CurrentState is LevelController.End, 3000));
		Assert.True(level.isClosed);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<SummaryScreenController>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<StarterPackController>());
		Assert.Contains("interstitial", VideoAds.Requests);
		Assert.Equal(2, ES2.Load<int>("servedCustomerCounter0"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LoadoutBoostsArePaidAndRefunded()
	{
		LevelController level = LoadDay(0, 3);
		GameObject loadout = level.loadout;
		Assert.Equal(10000, (int)GameData.Instance.money);
		Assert.Equal(10, (int)GameData.Instance.diamond);

		loadout.SendMessage("ToggleOchaBoost");
		loadout.SendMessage("ToggleRepBoost");
		loadout.SendMessage("ToggleCoinBoost");
		Assert.True(level.ochaBoostEnabled && level.repBoostEnabled && level.coinBoostEnabled);
		Assert.Equal(5000, (int)GameData.Instance.money);
		Assert.Equal(7, (int)GameData.Instance.diamond);

		loadout.SendMessage("ToggleCoinBoost");
		loadout.SendMessage("ToggleRepBoost");
		Assert.False(level.coinBoostEnabled || level.repBoostEnabled);
		// All three boosts cost 5000 coins and 3 diamonds. Turning coin and rep off returns the
		// 5000 coins but only 2 diamonds, so the tea boost still on holds 1 diamond, and coin and
		// rep together cost 5000 coins and 2 diamonds.
		Assert.Equal(10000, (int)GameData.Instance.money);
		Assert.Equal(9, (int)GameData.Instance.diamond);

		// Go: the loadout goes, the tea is unlimited for the day.
		StartService(level);
		Assert.True(loadout == null);
		Ocha tea = UnityEngine.Object.FindObjectOfType<Ocha>();
		Assert.Equal(99999, tea.ingredientQuantity);

		// A tea served under the boost leaves the stock as it was for the next day.
		CustomerController customer = NextCustomer(new List<CustomerController>());
		GameObject.Find("DrinkTray").SendMessage("OnDrinkButtonPress");
		EngineHost.RunSeconds(0.2f);
		Drag(tea.transform.position, customer.transform.position);
		Assert.Equal(99998, tea.ingredientQuantity);
		level.gameObject.SendMessage("OnReset");
		EngineHost.RunFrames(2);
		Assert.Equal(10, UnityEngine.Object.FindObjectOfType<Ocha>().ingredientQuantity);
	}

	[Fact]
	public void OnANewspaperDayTheNewspaperOpensService()
	{
		LevelController level = LoadDay(0, 2);
		level.gameObject.SendMessage("OnGoPress");
		EngineHost.RunSeconds(5f);
		NewspaperController newspaper = UnityEngine.Object.FindObjectOfType<NewspaperController>();
		Assert.IsType<LevelController.Intro>(level.CurrentState);
		Assert.Equal(0f, newspaper.transform.localPosition.y);
		Assert.Equal("gamsey-newspaper", newspaper.GetComponent<tk2dSprite>().CurrentSpriteName);

		newspaper.gameObject.SendMessage("NewspaperClicked");
		Assert.True(EngineHost.RunUntil(() => level.CurrentState is LevelController.Begin, 300));
		Assert.False(newspaper.gameObject.activeSelf);
	}

	[Fact]
	public void AWrongBowlCostsReputationAndPaysNothing()
	{
		LevelController level = LoadDay(1, 2);
		StartService(level);
		CustomerController customer = NextCustomer(new List<CustomerController>());
		TakeOrder(customer);
		// Whichever of the two strings the customer ordered, the other one is served, so the bowl
		// is wrong either way.
		string wrong = customer.customerOrder == "120000000000100" ? "100002000000100" : "120000000000100";
		Serve(customer, wrong);
		Assert.Equal(0f, level.moneyEarned);
		// A wrong bowl pays nothing and costs half of the 33.35 bar: 50 − 16.675 = 33.325,
		// compared to three decimal places.
		Assert.Equal(50f - 33.35f / 2, level.reputation, 3);
		Assert.NotNull(GameObject.Find("Cross(Clone)"));
		// The bowl goes back to the table; the trash can takes it.
		Assert.True(UnityEngine.Object.FindObjectOfType<ServingTable>().theBowl.GetComponent<Bowl>().bowlOnTable);
		Drag(BowlOnTable, GameScene.TrashCanPosition);

		// The right bowl (and drink) next: the customer leaves happy and gives half a bar back.
		Serve(customer);
		if (customer.orderDrink.activeSelf) ServeDrink(customer);
		Assert.True(EngineHost.RunUntil(() => customer == null, 900));
		Assert.Equal(50f, level.reputation, 3);
	}

	[Fact]
	public void CustomersLeftWaitingCostReputationUntilTheGameIsOver()
	{
		LevelController level = LoadDay(1, 2);
		StartService(level);
		Assert.True(EngineHost.RunUntil(() => level.reputation < 50f, 3000));
		// The first unserved customer takes a full bar, 50 − 33.35 = 16.65. The next full-bar loss
		// would take reputation below zero, and the game-over screen follows with reputation at 0,
		// time stopped and gestures off.
		Assert.Equal(50f - 33.35f, level.reputation, 3);
		Assert.False(level.gameOverScreen.activeSelf);

		Assert.True(EngineHost.RunUntil(() => level.gameOverScreen.activeSelf, 600));
		EngineHost.RunFrames(2);
		Assert.Equal(1, LevelData.Instance.numGameover);
		Assert.Equal(0f, level.reputation);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(level.gestureObj.activeSelf);
	}

	[Fact]
	public void InTheLastChaptersReputationDrainsEverySecond()
	{
		LevelController level = LoadDay(5, 3);
		StartService(level);
		EngineHost.RunSeconds(3.5f);
		// At 0.3 per second, 3.5 seconds allow two to four drains, so the range tolerates where
		// the ticks fall.
		Assert.InRange(level.reputation, 50f - 4 * 0.3f, 50f - 2 * 0.3f);
	}

	[Fact]
	public void RestockPaysFromTheDaysEarnings()
	{
		LevelController level = LoadDay(0, 3);
		StartService(level);
		// Earnings are set to 1000 and both slots emptied so the purchases trace exactly: noodles
		// at 200 leave 800, then express beef at 400 × 1.5 = 600 leaves 200, with expenses of 200
		// + 600 = 800.
		level.moneyEarned = 1000f;
		IngredientSlots noodles = GameObject.Find("IngredientSlot0").GetComponent<IngredientSlots>();
		IngredientSlots beef = GameObject.Find("IngredientSlot1").GetComponent<IngredientSlots>();
		noodles.ingredientQuantity = beef.ingredientQuantity = 0;
		GameObject tray = GameObject.Find("ShopTray");
		tray.SendMessage("OnShopButtonPress");
		EngineHost.RunSeconds(0.2f);

		// Normal delivery: noodles (200) come after 5 seconds, filled to 10.
		GameObject.Find("ShopItem0").SendMessage("IngredientsClicked");
		tray.SendMessage("OnNormalDeliveryPress");
		Assert.Equal(800f, level.moneyEarned);
		Assert.Equal(200f, level.expenses);
		Assert.Equal(0, noodles.ingredientQuantity);
		EngineHost.RunSeconds(5.5f);
		// Normal delivery charges at once but fills the slot to 10 only after the delay.
		Assert.Equal(10, noodles.ingredientQuantity);

		// Express delivery: beef (400) at half as much again, at once, to the slot's stock.
		GameObject.Find("ShopItem1").SendMessage("IngredientsClicked");
		tray.SendMessage("OnExpressDeliveryPress");
		Assert.Equal(200f, level.moneyEarned);
		Assert.Equal(800f, level.expenses);
		Assert.Equal(6, beef.ingredientQuantity);

		// Too dear: nothing is bought.
		GameObject.Find("ShopItem1").SendMessage("IngredientsClicked");
		// A second express beef would cost 600 against 200 left, so nothing is charged and the
		// order total drops to 0.
		tray.SendMessage("OnExpressDeliveryPress");
		Assert.Equal(200f, level.moneyEarned);
		Assert.Equal(0, tray.GetComponent<ShopController>().totalOrder);

		// A press during the pause leaves the order; after it the order is paid.
		GameObject.Find("ShopItem0").SendMessage("IngredientsClicked");
		level.gameObject.SendMessage("OnPause");
		// While paused, the press leaves the 200 noodle order pending; Escape resumes, and the
		// next press pays it, 200 − 200 = 0.
		tray.SendMessage("OnNormalDeliveryPress");
		Assert.Equal(200, tray.GetComponent<ShopController>().totalOrder);
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunSeconds(0.5f);
		tray.SendMessage("OnNormalDeliveryPress");
		Assert.Equal(0f, level.moneyEarned);
	}

	[Fact]
	public void UpgradesBoughtEarlierTakeEffect()
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		// The upgrades marked in the first player's table produce the powerup, trash-can and
		// decoration values read below; level 3 with index 2 picks the day.
		bool[,] items = GameData.Instance.purchasedItems[0];
		items[0, 0] = items[0, 1] = true;
		items[3, 2] = true;
		items[4, 0] = true;
		LevelData.Instance.level = 3;
		LevelData.Instance.levelIndex = 2;
		Application.LoadLevel(GameScene.Name);
		EngineHost.RunFrames(2);

		LevelController level = LevelController.Instance;
		Assert.Equal(0.2f, level.powerupProfit);
		Assert.Equal(3f, level.powerupRespawn);
		Assert.Equal(0.2f, level.powerupRecycle);
		Assert.Equal(1, level.trashcanLevel);
		Assert.Equal("trashcan_1_close", GameObject.Find("TrashCan").GetComponent<tk2dSprite>().CurrentSpriteName);
		// Only the highest lighting tier is put up: two lanterns on the wall, and the lucky cat.
		int lamps = 0;
		foreach (Transform lamp in level.wall.transform)
		{
			Assert.Equal("lantern_2", lamp.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			lamps++;
		}
		Assert.Equal(2, lamps);
		Assert.Equal("cat_3", level.pantry.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name);

		// The lucky cat brings customers 3 seconds sooner: every 3 seconds instead of 6.
		StartService(level);
		EngineHost.RunSeconds(3.5f);
		// At 3.5 seconds two ordinary customers are present, one for each 3-second spawn.
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(NormalCustomer)).Length);
	}

	[Fact]
	public void TheTrashCanTakesTheBowlAndTheRecycleUpgradeRefundsIt()
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		GameData.Instance.purchasedItems[0][4, 1] = true;
		LevelData.Instance.level = 3;
		LevelData.Instance.levelIndex = 2;
		Application.LoadLevel(GameScene.Name);
		EngineHost.RunFrames(2);
		LevelController level = LevelController.Instance;
		StartService(level);

		// Noodles (20) and beef (40) in the bowl; the recycle upgrade refunds 40% of it.
		Bowl bowl = MakeBowl("small", "110000000000000");
		Assert.Equal(60f, bowl.ingredientPriceInBowl);
		Drag(BowlOnTable, GameScene.TrashCanPosition);
		Assert.False(bowl.gameObject.activeSelf);
		// 0.4 × 60 = 24 goes into the day's earnings; the second bowl, discarded by tapping the
		// can, adds another 24 for 48.
		Assert.Equal(24f, level.moneyEarned);
		Assert.False(level.bowlIsReady);

		// A tap on the can discards the ready bowl too.
		bowl = MakeBowl("small", "110000000000000");
		Tap(GameScene.TrashCanPosition);
		Assert.False(bowl.gameObject.activeSelf);
		Assert.Equal(48f, level.moneyEarned);
		Assert.False(level.bowlIsReady);
	}

	[Fact]
	public void DrinksComeOutOfStockAndRefillInTheirTime()
	{
		LevelController level = LoadDay(0, 3);
		StartService(level);
		CustomerController customer = NextCustomer(new List<CustomerController>());
		GameObject tray = GameObject.Find("DrinkTray");
		tray.SendMessage("OnDrinkButtonPress");
		EngineHost.RunSeconds(0.2f);
		DrinkSlots coffee = GameObject.Find("DrinkSlot1").GetComponent<DrinkSlots>();
		Ocha tea = UnityEngine.Object.FindObjectOfType<Ocha>();
		Assert.Equal(3, coffee.ingredientQuantity);
		Assert.Equal(10, tea.ingredientQuantity);

		// Over a customer the drink marks it; moved away it clears the mark; dropped where no
		// customer is, it goes back and the stock stays.
		EngineHost.Touch(0, ScreenPoint(coffee.transform.position), TouchPhase.Began);
		EngineHost.Step();
		EngineHost.Touch(0, ScreenPoint(customer.transform.position), TouchPhase.Moved);
		EngineHost.RunFrames(3);
		Assert.True(customer.drinkHighlight);
		EngineHost.Touch(0, ScreenPoint(Vector3.zero), TouchPhase.Moved);
		EngineHost.RunFrames(3);
		Assert.False(customer.drinkHighlight);
		EngineHost.Touch(0, ScreenPoint(Vector3.zero), TouchPhase.Ended);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(3, coffee.ingredientQuantity);

		// Tea refills a customer's patience and comes out of the saved stock.
		customer.currPatienceTime = 10f;
		Drag(tea.transform.position, customer.transform.position);
		EngineHost.RunFrames(2);
		Assert.Equal(9, tea.ingredientQuantity);
		Assert.Equal(9, ES2.Load<int>("OchaQuantity0"));
		Assert.True(customer.currPatienceTime > 40f);

		// A coffee the customer has not ordered is taken all the same, and costs half a bar.
		Drag(coffee.transform.position, customer.transform.position);
		EngineHost.RunFrames(2);
		Assert.Equal(2, coffee.ingredientQuantity);
		// Starting from 100 here, the unordered coffee takes half of the 33.35 bar and leaves
		// 83.325.
		Assert.Equal(100f - 33.35f / 2, level.reputation, 3);

		// Out of tea: a drag moves no drink, not even the one served last; a tap opens the
		// offer, 2 diamonds buy 10 more.
		tea.ingredientQuantity = 0;
		Transform served = null;
		// The loop keeps the last child of the drinks pool, the drink served last, whose position
		// must not move when the empty tea is dragged.
		foreach (Transform drink in PoolManager.Pools["drinks"].transform) served = drink;
		Vector3 at = served.position;
		Drag(tea.transform.position, Vector3.zero);
		Assert.Equal(at, served.position);
		tea.gameObject.SendMessage("OchaClicked");
		Assert.True(tea.PopUpOchaScreen.activeSelf && level.gameIsPaused);
		tea.gameObject.SendMessage("BuyOcha");
		Assert.Equal(10, tea.ingredientQuantity);
		Assert.Equal(8, (int)GameData.Instance.diamond);
		Assert.False(tea.PopUpOchaScreen.activeSelf || level.gameIsPaused);

		// A tap queues the refill: a loading bar, and after 4 seconds the stock is full again.
		Tap(coffee.transform.position);
		EngineHost.RunSeconds(0.2f);
		Assert.NotNull(coffee.GetComponentInChildren<LoadingBarController>());
		// 3.2 seconds after the tap the coffee is still at 2; by 4.7 seconds it is back to 3 and
		// the loading bar is gone.
		EngineHost.RunSeconds(3f);
		Assert.Equal(2, coffee.ingredientQuantity);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(3, coffee.ingredientQuantity);
		Assert.Null(coffee.GetComponentInChildren<LoadingBarController>());
	}

	[Fact]
	public void PauseStopsTimeResumeRestartAndReturn()
	{
		LevelController level = LoadDay(0, 3);
		StartService(level);
		level.gameObject.SendMessage("OnPause");
		int left = level.gameTimeInSecond;
		EngineHost.RunSeconds(3f);
		// A time scale of 0 freezes the clock, so the seconds left stay put while paused; after
		// Escape they fall again.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(level.pauseScreen.activeSelf);
		Assert.Equal(left, level.gameTimeInSecond);

		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunSeconds(3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(level.pauseScreen.activeSelf);
		Assert.True(level.gameTimeInSecond < left);

		// A finished bowl smokes until the scene it is in goes.
		CustomerController customer = NextCustomer(new List<CustomerController>());
		TakeOrder(customer);
		// The smoke sprite is kept from a bowl built before the reset; once the scene reloads, its
		// colour must stop changing.
		tk2dSprite smoke = MakeBowl(customer.orderBowlSize, customer.customerOrder).ramenSmoke.GetComponent<tk2dSprite>();

		level.gameObject.SendMessage("OnReset");
		EngineHost.RunFrames(2);
		Color faded = smoke.color;
		EngineHost.RunSeconds(1f);
		Assert.Equal(faded, smoke.color);
		Assert.Equal(GameScene.Name, Application.loadedLevelName);
		Assert.NotSame(level, LevelController.Instance);
		Assert.IsType<LevelController.Loadout>(LevelController.Instance.CurrentState);

		StartService(LevelController.Instance);
		LevelController.Instance.gameObject.SendMessage("OnPause");
		// Returning to the menu goes through the loading scene with RCWorldMap as its target, and
		// sets time scale back to 1 even though the game was paused.
		LevelController.Instance.pauseScreen.SendMessage("OnReturnMenu");
		EngineHost.RunFrames(2);
		Assert.Equal("RCWorldMap", LevelData.Instance.TargetScene);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "RCWorldMap", 900));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AHighlightOfFourPointsDrawsItsThreeLines()
	{
		LoadDay(0, 2);
		// The holder stays inactive while the prefab, count and path are set, because Unity delays
		// Awake on a component added to an inactive object until the object is activated.
		GameObject line = EngineHost.Prefab("HighlightLineRenderer");
		line.AddComponent<LineRenderer>();
		GameObject holder = new GameObject("Highlight");
		holder.SetActive(false);
		HighlightLine highlight = holder.AddComponent<HighlightLine>();
		highlight.LineRendererPrefab = line;
		highlight.total = 4;
		highlight.path = new[] { new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(100, 100, 0), new Vector3(0, 100, 0) };
		holder.SetActive(true);
		EngineHost.RunFrames(1);

		// Four points give three segments joining neighbours; the last runs from (100, 100, 0) to
		// (0, 100, 0), with no segment back to the first point.
		highlight.DrawLines();
		Assert.Equal(3, highlight.lineRenderers.Length);
		Assert.Equal(new Vector3(0, 100, 0), highlight.lineRenderers[2].positions[1]);
		Assert.Empty(EngineHost.Errors);
	}
}
