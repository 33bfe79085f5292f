using System;
using UnityEngine;
using Xunit;
using static Restaurant;

/// <summary>The special and celebrity customers in a restaurant day (RCGame): each class's own rule.</summary>
public class CustomerTests
{
	/// <summary>Splash, the chosen day loaded as the loading screen does, Go, the newspaper read: service has begun.</summary>
	static LevelController StartDay(int chapter, int level, bool alone = false, bool celebrityBought = false)
	{
		LevelController day = LoadDay(chapter, level, celebrityBought);
		if (alone) UnityEngine.Object.FindObjectOfType<CustomerSpawner>().spawnDelay = 1000f;
		day.gameObject.SendMessage("OnGoPress");
		EngineHost.RunSeconds(2f);
		NewspaperController paper = UnityEngine.Object.FindObjectOfType<NewspaperController>();
		if (paper != null && paper.gameObject.activeSelf) paper.gameObject.SendMessage("NewspaperClicked");
		Assert.True(EngineHost.RunUntil(() => day.CurrentState is LevelController.Begin, 300));
		return day;
	}

	static T Guest<T>() where T : CustomerController
	{
		T guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = UnityEngine.Object.FindObjectOfType<T>()) != null, 3000));
		EngineHost.Step();
		return guest;
	}

	/// <summary>The ordinary customer seated next to the seats given, once there is one.</summary>
	static NormalCustomer Neighbour(int left, int right)
	{
		NormalCustomer found = null;
		Assert.True(EngineHost.RunUntil(() =>
		{
			foreach (NormalCustomer c in UnityEngine.Object.FindObjectsOfType(typeof(NormalCustomer)))
				if ((c.seatNumber == left - 1 || c.seatNumber == right + 1) && !c.isFadingOut) { found = c; return true; }
			return false;
		}, 3000));
		EngineHost.RunSeconds(0.2f);
		return found;
	}

	/// <summary>Hands the menu and waits for the order.</summary>
	static void TakeOrder(CustomerController customer)
	{
		Tap(customer.transform.position);
		Assert.True(EngineHost.RunUntil(() => customer.hasOrdered, 600));
	}

	/// <summary>Cooks the ordered bowl on the table (its 15-digit recipe, the broth last) and drags it to the customer.</summary>
	static void Serve(CustomerController customer)
	{
		string recipe = customer.customerOrder;
		Drag(GameObject.Find("BowlSlot_" + customer.orderBowlSize).transform.position, BowlOnTable);
		for (int i = 0; i < 12; i++)
			for (int n = 0; n < recipe[i] - '0'; n++) Drag(SlotOf(i), BowlOnTable);
		for (int i = 12; i < recipe.Length; i++)
			if (recipe[i] != '0') Drag(SlotOf(i), BowlOnTable);
		Drag(BowlOnTable, customer.transform.position);
	}

	/// <summary>Opens the drink tray, drags that drink to the customer, closes the tray.</summary>
	static void ServeDrink(CustomerController customer, int drink)
	{
		GameObject tray = GameObject.Find("DrinkTray");
		tray.SendMessage("OnDrinkButtonPress");
		EngineHost.RunSeconds(0.2f);
		Drag(GameObject.Find("DrinkSlot" + drink).transform.position, customer.transform.position);
		tray.SendMessage("OnDrinkButtonPress");
		EngineHost.RunSeconds(0.2f);
	}

	/// <summary>Serves every bowl and drink the customer orders until it leaves; returns the bowls served.</summary>
	static int ServeAll(CustomerController c)
	{
		int bowls = 0;
		for (int round = 0; round < 8 && c != null && !c.isFadingOut; round++)
		{
			EngineHost.RunUntil(() => c == null || c.isFadingOut || (c.orderFood.activeInHierarchy && c.patienceTimerIsRunning) || (c.orderDrink.activeInHierarchy && c.hasOrdered), 900);
			if (c == null || c.isFadingOut) break;
			if (c.orderDrink.activeInHierarchy) ServeDrink(c, c.drinkIndex);
			if (c.orderFood.activeInHierarchy) { Serve(c); bowls++; }
			EngineHost.RunSeconds(0.5f);
		}
		Assert.True(EngineHost.RunUntil(() => c == null, 900));
		return bowls;
	}

	/// <summary>The celebrities pay each bowl double (Kim and Freddie triple), each bowl served counts, and all but Freddie set the reputation to 100 when they leave content.</summary>
	[Theory]
	[InlineData(0, 2, 2f, 2, true)]
	[InlineData(1, 1, 2f, 1, true)]
	[InlineData(2, 1, 2f, 1, true)]
	[InlineData(4, 1, 2f, 1, true)]
	[InlineData(3, 1, 3f, 2, true)]
	[InlineData(5, 2, 3f, 1, false)]
	public void CelebritiesPayMoreAndFillTheReputationWhenTheyLeaveHappy(int chapter, int level, float times, int bowls, bool fills)
	{
		LevelController day = StartDay(chapter, level, true);
		CustomerController star = Guest<CustomerController>();
		TakeOrder(star);
		float rep = day.reputation;
		ServeDrink(star, star.drinkIndex == 1 ? 2 : 1);
		Assert.True(day.reputation < rep, "a wrong drink costs reputation");

		float before = day.moneyEarned;
		Serve(star);
		Assert.Equal(times * RecipeController.Instance.ramenRevenueArray[star.orderIndex], day.moneyEarned - before);
		Assert.Equal(bowls, 1 + ServeAll(star));
		Assert.Equal(bowls, GameData.Instance.servedCustomerCounter);
		Assert.Equal(fills, day.reputation == 100f);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>The monk and the celebrities with his aura halve their neighbours' patience loss; the yakuza and Cage double it; the customer shows it.</summary>
	[Theory]
	[InlineData(0, 11, 0.5f, "time_up")]
	[InlineData(1, 1, 0.5f, "time_up")]
	[InlineData(4, 1, 0.5f, "time_up")]
	[InlineData(2, 4, 2f, "time_down")]
	[InlineData(2, 1, 2f, "time_down")]
	public void AurasChangeTheNeighboursPatience(int chapter, int level, float rate, string effect)
	{
		StartDay(chapter, level);
		CustomerController guest = Guest<CustomerController>();
		NormalCustomer neighbour = Neighbour(guest.seatNumber, guest.seatNumber);
		Assert.Equal(rate, neighbour.timeDeprecationRate);
		tk2dSprite icon = neighbour.effects[0].GetComponent<tk2dSprite>();
		Assert.True(neighbour.effects[0].activeSelf && icon.spriteId == icon.GetSpriteIdByName(effect));
		foreach (NormalCustomer other in UnityEngine.Object.FindObjectsOfType(typeof(NormalCustomer)))
			if (Math.Abs(other.seatNumber - guest.seatNumber) > 1) Assert.Equal(1f, other.timeDeprecationRate);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>A yakuza who leaves and comes near again shows his icon again.</summary>
	[Fact]
	public void TheAuraIconComesBackWithTheYakuza()
	{
		StartDay(2, 4);
		Yakuza yakuza = Guest<Yakuza>();
		NormalCustomer neighbour = Neighbour(yakuza.seatNumber, yakuza.seatNumber);
		EventsManager.OnYakuzaExit(yakuza.seatNumber);
		EngineHost.RunFrames(2);
		Assert.False(neighbour.effects[0].activeSelf);
		EventsManager.OnYakuzaEnter(yakuza.seatNumber);
		EngineHost.RunFrames(2);
		Assert.True(neighbour.effects[0].activeSelf);
		Assert.Equal(2f, neighbour.timeDeprecationRate);
	}

	/// <summary>The idol and the star come with two companions who follow them and calm every man in the restaurant.</summary>
	[Theory]
	[InlineData(4, 4)]
	[InlineData(6, 2)]
	public void TheIdolAndTheStarComeWithCompanionsAndCalmTheMen(int chapter, int level)
	{
		StartDay(chapter, level);
		CustomerController star = Guest<CustomerController>();
		EngineHost.RunSeconds(0.5f);
		Idol idol = star as Idol;
		Kardashian kim = star as Kardashian;
		GameObject[] companions = idol != null ? new[] { idol.bodyguard1, idol.bodyguard2 } : new[] { kim.cameraman1, kim.cameraman2 };
		foreach (GameObject c in companions)
			Assert.Same(star.gameObject, idol != null ? c.GetComponent<Bodyguard>().idol : c.GetComponent<Cameraman>().idol);
		Assert.NotEqual(companions[0].GetComponent<CustomerController>().seatNumber, companions[1].GetComponent<CustomerController>().seatNumber);

		NormalCustomer man = null;
		Assert.True(EngineHost.RunUntil(() => (man = Array.Find(Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(NormalCustomer)), o => (NormalCustomer)o), c => c.customerGender == "M")) != null, 3000));
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(0.5f, man.timeDeprecationRate);
		foreach (NormalCustomer woman in UnityEngine.Object.FindObjectsOfType(typeof(NormalCustomer)))
			if (woman.customerGender == "F") Assert.Equal(1f, woman.timeDeprecationRate);

		if (idol != null)
		{
			Bodyguard guard = companions[0].GetComponent<Bodyguard>();
			TakeOrder(guard);
			Assert.Equal(18, guard.orderIndex);
			Assert.Equal(1, guard.drinkIndex);
		}
		TakeOrder(star);
		ServeAll(star);
		Assert.True(EngineHost.RunUntil(() => companions[0] == null && companions[1] == null, 300));
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>The sumo and Kim take two seats; kept waiting too long they smash, their neighbours leave angry, and both seats are free.</summary>
	[Theory]
	[InlineData(3, 4)]
	[InlineData(3, 1)]
	public void TheTwoSeatGuestsSmashWhenKeptWaiting(int chapter, int level)
	{
		LevelController day = StartDay(chapter, level);
		CustomerSeat[] seats = UnityEngine.Object.FindObjectOfType<CustomerSpawner>().seats;
		CustomerController big = Guest<CustomerController>();
		int first = big.seatNumber, second = big.secondSeat;
		Assert.Equal(first + 1, second);
		Assert.Equal(1, seats[second].customerInSeat);
		NormalCustomer neighbour = Neighbour(first, second);
		float rep = day.reputation;

		big.currPatienceTime = 0.5f;
		Assert.True(EngineHost.RunUntil(() => big.sumoHasSmashed, 600));
		EngineHost.RunSeconds(0.3f);
		Assert.True(neighbour.sumoHasSmashed && neighbour.isFadingOut);
		Assert.True(EngineHost.RunUntil(() => big == null, 300));
		Assert.Equal(0, seats[first].customerInSeat + seats[second].customerInSeat);
		Assert.True(day.reputation < rep);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void KimJongUnImposesHisOrderOnTheOrdinaryCustomers()
	{
		StartDay(3, 1);
		KimJongUn kim = Guest<KimJongUn>();
		NormalCustomer other = Guest<NormalCustomer>();
		EngineHost.RunSeconds(0.5f);
		Assert.False(other.hasOrdered);
		TakeOrder(kim);
		EngineHost.RunSeconds(0.2f);
		Assert.True(other.hasOrdered);
		Assert.Equal(kim.customerOrder, other.customerOrder);
		Assert.Equal(kim.orderBowlSize, other.orderBowlSize);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheGhostMarksItsAppearanceAndEatsThreeBowls()
	{
		StartDay(2, 2, true);
		Ghost ghost = Guest<Ghost>();
		Assert.True(GameData.Instance.GhostIsAppeared);
		TakeOrder(ghost);
		Assert.Equal(3, ServeAll(ghost));
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>With the chapter's celebrity bought in the shop, the star and MJ come among the day's guests; MJ marks (and saves) that he came.</summary>
	[Fact]
	public void BoughtCelebritiesComeOnTheChaptersDaysAndMJMarksHisAppearance()
	{
		StartDay(6, 5, false, true);
		Assert.False(GameData.Instance.MJIsAppeared);
		MJ mj = Guest<MJ>();
		Assert.True(GameData.Instance.MJIsAppeared);
		Assert.True(ES2.Load<bool>("MJIsAppeared" + GameData.Instance.playerIndex));
		TakeOrder(mj);
		Assert.Equal(3, mj.orderAmount);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheTouristPaysHalfTheBowlAgain()
	{
		LevelController day = StartDay(1, 4, true);
		NormalCustomer tourist = Guest<NormalCustomer>();
		Assert.Equal(15, tourist.customerCode);
		TakeOrder(tourist);
		float before = day.moneyEarned;
		Serve(tourist);
		EngineHost.RunSeconds(1.5f);
		float bowl = RecipeController.Instance.ramenRevenueArray[tourist.orderIndex];
		Assert.Equal(bowl + bowl * 0.5f + bowl / 2, day.moneyEarned - before);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheDrinkOnlyGuestOrdersADrinkAndLeavesWithIt()
	{
		LevelController day = StartDay(6, 1, true);
		NormalCustomer guest = Guest<NormalCustomer>();
		TakeOrder(guest);
		Assert.False(guest.orderFood.activeSelf);
		Assert.True(guest.orderDrink.activeSelf);
		ServeDrink(guest, guest.drinkIndex);
		Assert.True(day.moneyEarned > 0);
		Assert.True(EngineHost.RunUntil(() => guest == null, 300));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheMonkEatsTheBowlHeOrderedAndLeavesContent()
	{
		LevelController day = StartDay(0, 11, true);
		Monk monk = Guest<Monk>();
		TakeOrder(monk);
		float before = day.moneyEarned;
		Serve(monk);
		Assert.Equal(RecipeController.Instance.ramenRevenueArray[monk.orderIndex], day.moneyEarned - before);
		ServeAll(monk);
		Assert.Equal(100f, day.reputation);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>Kept waiting until their patience runs out, the guests leave, cost a full bar of reputation and free their seat.</summary>
	[Theory]
	[InlineData(0, 11)]
	[InlineData(2, 4)]
	[InlineData(2, 2)]
	[InlineData(1, 1)]
	[InlineData(4, 4)]
	[InlineData(1, 4)]
	public void GuestsKeptWaitingLeaveAndCostReputation(int chapter, int level)
	{
		LevelController day = StartDay(chapter, level, true);
		CustomerSeat[] seats = UnityEngine.Object.FindObjectOfType<CustomerSpawner>().seats;
		CustomerController guest = Guest<CustomerController>();
		int seat = guest.seatNumber;
		float rep = day.reputation;
		TakeOrder(guest);
		Assert.True(EngineHost.RunUntil(() => guest == null, 30 * 200));
		Assert.True(day.reputation < rep);
		Assert.Equal(0, seats[seat].customerInSeat);
		Assert.Empty(EngineHost.Errors);
	}
}
