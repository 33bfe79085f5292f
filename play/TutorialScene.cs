using UnityEngine;

/// <summary>
/// The first day's part of RCGame (levelIndex 0), added by GameScene: the tutorial controller with
/// the kitchen objects it locks and unlocks, its twelve instruction panels and the chef, and the
/// first customer, seated in the middle seat and marked isTutorial. The tutorial's drink slot
/// (sake, the drink that customer orders) starts empty so the player makes one.
/// </summary>
public static class TutorialScene
{
	public static TutorialController Build(GameObject root)
	{
		TutorialController tutorial = GameScene.Child(root, "Tutorial").AddComponent<TutorialController>();
		tutorial.bowls = Find("BowlSlot_large", "BowlSlot_medium", "BowlSlot_small");
		tutorial.drinks = Find("DrinkSlot1", "DrinkSlot2", "DrinkSlot3", "DrinkSlot4", "DrinkSlot5", "DrinkSlot6");
		tutorial.drinks[2].GetComponent<DrinkSlots>().ingredientQuantity = 0;
		tutorial.ingredients = Find("IngredientSlot0", "IngredientSlot1");
		tutorial.soups = Find("SoupSlot6", "SoupSlot7", "SoupSlot8");
		tutorial.servingTable = GameObject.Find("ServingTable");
		tutorial.trashCan = GameObject.Find("TrashCan");
		tutorial.trayDrink = TrayButton("DrinkTray");
		tutorial.trayShop = TrayButton("ShopTray");
		tutorial.chefImage = GameScene.Sprite(tutorial.gameObject, "Chef");
		tutorial.chefImage.SetActive(false);
		tutorial.tutorialInstructions = new GameObject[12];
		for (int i = 0; i < tutorial.tutorialInstructions.Length; i++)
		{
			tutorial.tutorialInstructions[i] = GameScene.Sprite(tutorial.gameObject, "Instruction" + i);
			tutorial.tutorialInstructions[i].SetActive(false);
		}

		CustomerSeat seat = GameObject.Find("Seat2").GetComponent<CustomerSeat>();
		seat.customerInSeat = 1;
		GameObject prefab = GameScene.CustomerPrefab<NormalCustomer>("Girl", 0, "F");
		NormalCustomer customer = (Object.Instantiate(prefab, seat.transform.position, seat.transform.rotation) as GameObject).GetComponent<NormalCustomer>();
		customer.isTutorial = true;
		customer.theSeat = seat.gameObject;
		customer.seatNumber = seat.seatNumber;
		return tutorial;
	}

	static GameObject[] Find(params string[] names)
	{
		GameObject[] found = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) found[i] = GameObject.Find(names[i]);
		return found;
	}

	/// <summary>The handle a tray opens and closes by (its button sends OnDrinkButtonPress or OnShopButtonPress to the tray).</summary>
	static GameObject TrayButton(string tray)
	{
		GameObject button = GameScene.Sprite(GameObject.Find(tray), "TrayButton", 450f, 0f, -1f);
		GameScene.Box(button, 80f, 60f);
		return button;
	}
}
