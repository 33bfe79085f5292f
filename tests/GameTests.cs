using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A restaurant day in RCGame: loadout, service, customers, cooking, drinks, the day's end.</summary>
public class GameTests
{
	/// <summary>Splash, then the chosen day loaded as the loading screen does; the day lasts the given seconds.</summary>
	static LevelController LoadDay(int chapter, int level, int seconds = 120)
	{
		Host.Reset();
		UnityEngine.Random.seed = 7;
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		LevelData.Instance.chapter = chapter;
		LevelData.Instance.level = level;
		LevelData.Instance.levelIndex = chapter * 20 + level - 1;
		Application.LoadLevel(GameScene.Name);
		EngineHost.RunFrames(2);
		LevelController.Instance.gameTimeInSecond = seconds;
		return LevelController.Instance;
	}

	/// <summary>Go, the camera zoom, ready/go: service has begun.</summary>
	static void StartService(LevelController level)
	{
		level.gameObject.SendMessage("OnGoPress");
		Assert.True(EngineHost.RunUntil(() => level.CurrentState is LevelController.Begin, 300));
	}

	static Vector2 ScreenPoint(Vector3 world)
	{
		return new Vector2(world.x + Screen.width / 2f, world.y + Screen.height / 2f);
	}

	static void Tap(Vector3 world)
	{
		EngineHost.Touch(0, ScreenPoint(world), TouchPhase.Began);
		EngineHost.Step();
		EngineHost.Touch(0, ScreenPoint(world), TouchPhase.Ended);
		EngineHost.Step();
	}

	static void Drag(Vector3 from, Vector3 to)
	{
		EngineHost.Touch(0, ScreenPoint(from), TouchPhase.Began);
		EngineHost.Step();
		EngineHost.Touch(0, ScreenPoint(to), TouchPhase.Moved);
		EngineHost.RunFrames(3);
		EngineHost.Touch(0, ScreenPoint(to), TouchPhase.Ended);
		EngineHost.RunSeconds(0.2f);
	}

	static readonly Vector3 BowlOnTable = GameScene.TablePosition + new Vector3(0f, 40f, 0f);

	static Vector3 SlotOf(int ingredientId)
	{
		foreach (IngredientSlots slot in UnityEngine.Object.FindObjectsOfType(typeof(IngredientSlots)))
			if (slot.ingredientID == ingredientId) return slot.transform.position;
		throw new InvalidOperationException("No slot for ingredient " + ingredientId);
	}

	/// <summary>A bowl of that size on the table with the recipe's ingredients, the broth last.</summary>
	static Bowl MakeBowl(string size, string recipe)
	{
		Drag(GameObject.Find("BowlSlot_" + size).transform.position, BowlOnTable);
		for (int i = 0; i < recipe.Length; i++)
			for (int n = 0; n < recipe[i] - '0'; n++)
				if (i < 12) Drag(SlotOf(i), BowlOnTable);
		for (int i = 12; i < recipe.Length; i++)
			if (recipe[i] != '0') Drag(SlotOf(i), BowlOnTable);
		return UnityEngine.Object.FindObjectOfType<ServingTable>().theBowl.GetComponent<Bowl>();
	}

	/// <summary>Hands the menu and waits for the order.</summary>
	static void TakeOrder(CustomerController customer)
	{
		Tap(customer.transform.position);
		Assert.True(EngineHost.RunUntil(() => customer.hasOrdered, 300));
	}

	static void Serve(CustomerController customer)
	{
		MakeBowl(customer.orderBowlSize, customer.customerOrder);
		Drag(BowlOnTable, customer.transform.position);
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
		LevelController level = LoadDay(0, 3, 30);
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
			Serve(customer);
			EngineHost.RunSeconds(1f);
			Assert.True(level.moneyEarned > before, "paid for the bowl");
			if (customer.orderDrink.activeSelf)
			{
				int stock = GameObject.Find("DrinkSlot" + customer.drinkIndex).GetComponent<DrinkSlots>().ingredientQuantity;
				before = level.moneyEarned;
				ServeDrink(customer);
				Assert.True(level.moneyEarned > before, "paid for the drink");
				Assert.Equal(stock - 1, GameObject.Find("DrinkSlot" + customer.drinkIndex).GetComponent<DrinkSlots>().ingredientQuantity);
				drinks++;
			}
		}
		Assert.True(drinks > 0);
		Assert.Equal(2, GameData.Instance.servedCustomerCounter);

		Assert.True(EngineHost.RunUntil(() => level.CurrentState is LevelController.End, 3000));
		Assert.True(level.isClosed);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<SummaryScreenController>());
		Assert.Equal(2, ES2.Load<int>("servedCustomerCounter0"));
		foreach (string e in EngineHost.Errors) Console.WriteLine(e);
		Assert.Empty(EngineHost.Errors);
	}
}
