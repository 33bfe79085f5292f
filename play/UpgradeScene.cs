/*
 * Creates the upgrade shop's objects in code and hands them all to one UpgradeInspector. That
 * inspector holds the backgrounds, the two detail windows and the two category groups. Both detail
 * windows are built the same way: gold and diamond purchase buttons with price texts, name and
 * description texts, a finish-now button and a loading bar. The small helpers at the end make all
 * of these. Scenes.Build calls this when RCIngredientUpgrade loads.
 */
using UnityEngine;
using static Scenes;

/// <summary>
/// Builds RCIngredientUpgrade, the upgrade shop: the shop inspector with its two detail windows
/// (four level slots for an ingredient, drink or decoration; one slot for the chapter's
/// celebrity), their purchase and finish-now buttons and loading bars, the category buttons of
/// both tabs, and the decorations shown in the restaurant.
/// </summary>
public static class UpgradeScene
{
	public const string Name = "RCIngredientUpgrade";

	public static UpgradeInspector Build()
	{
		Scenes.MainCamera();

		GameObject root = new GameObject("UpgradeShop");
		UpgradeInspector shop = root.AddComponent<UpgradeInspector>();
		shop.backgroundDay = Sprite(root, "BackgroundDay");
		shop.backgroundNight = Sprite(root, "BackgroundNight");
		shop.pantry = Sprite(root, "Pantry");
		shop.wall = Sprite(root, "Wall");
		shop.rack = Sprite(root, "Rack");
		shop.servingtable = Sprite(root, "ServingTable");
		shop.table = Sprite(root, "Table");
		shop.TargetIcon = Sprite(root, "TargetIcon");
		shop.FurnitureButton = Sprite(root, "FurnitureButton");
		shop.IngredientButton = Sprite(root, "IngredientButton");
		shop.Selector = Child(root, "Selector");

		GameObject window = Window(root, "UpgradeWindow");
		shop.currentUpgradeDetailsWindow = window;
		shop.GoldPurchaseButton = Child(window, "GoldButton");
		shop.PriceTextGold = Text(shop.GoldPurchaseButton, "Price");
		shop.DiamondPurchaseButton = Child(window, "DiamondButton");
		shop.PriceTextDiamond = Text(shop.DiamondPurchaseButton, "Price");
		shop.ItemName = Text(window, "Name");
		shop.ItemDesc = Text(window, "Description");
		shop.NormalFinishNowButton = FinishNow(window);
		shop.NormalLoadingBar = LoadingBar(window);
		// This builds four level slots with item ids 0 to 3, and each slot gets its own background
		// and icon sprite.
		for (int id = 0; id < 4; id++)
		{
			UpgradeItemButton slot = Child(window, "Item" + id).AddComponent<UpgradeItemButton>();
			slot.itemId = id;
			slot.itemBG = Sprite(slot.gameObject, "Background").gameObject;
			slot.itemIcon = Sprite(slot.gameObject, "Icon").gameObject;
		}

		GameObject celebrityWindow = Window(root, "CelebrityWindow");
		shop.currentCelebrityUpgradeDetailsWindow = celebrityWindow;
		shop.CelebrityGoldPurchaseButton = Child(celebrityWindow, "GoldButton");
		shop.PriceTextGoldCelebrity = Text(shop.CelebrityGoldPurchaseButton, "Price");
		shop.CelebrityDiamondPurchaseButton = Child(celebrityWindow, "DiamondButton");
		shop.PriceTextDiamondCelebrity = Text(shop.CelebrityDiamondPurchaseButton, "Price");
		shop.ItemNameCelebrity = Text(celebrityWindow, "Name");
		shop.ItemDescCelebrity = Text(celebrityWindow, "Description");
		shop.CelebrityFinishNowButton = FinishNow(celebrityWindow);
		shop.CelebrityLoadingBar = LoadingBar(celebrityWindow);
		// The celebrity window gets a single slot, named Item0 like the first of the four slots
		// above, and no item id is set on it.
		UpgradeCelebrityItemButton celebritySlot = Child(celebrityWindow, "Item0").AddComponent<UpgradeCelebrityItemButton>();
		celebritySlot.itemBG = Sprite(celebritySlot.gameObject, "Background").gameObject;
		celebritySlot.itemIcon = Sprite(celebritySlot.gameObject, "Icon").gameObject;

		// The ingredients tab: a button per ingredient and drink slot, and the celebrity.
		shop.IngredientsGroup = Child(root, "IngredientsGroup");
		// Types 0 and 1 with six indexes each give twelve buttons, named Category0_0 to
		// Category1_5. Type 2 is used only for the decorations below.
		for (int type = 0; type < 2; type++)
			for (int index = 0; index < 6; index++)
				Category(shop.IngredientsGroup, type, index);
		CelebrityUpgradeButton celebrity = Sprite(shop.IngredientsGroup, "Celebrity").gameObject.AddComponent<CelebrityUpgradeButton>();
		// The value 99 keeps the celebrity apart from the category types 0, 1 and 2 used on the
		// other buttons.
		celebrity.ItemType = 99;

		// The decorations tab, and the decorations standing in the restaurant.
		shop.FurnitureGroup = Child(root, "FurnitureGroup");
		// There are five decoration categories. Each one gets a type-2 button in the decorations
		// tab and a furniture sprite directly under the root. Its placement array holds one
		// position per chapter, UpgradeItemData.NUMOFCHAPTERS entries, and every entry starts at
		// the zero vector.
		for (int index = 0; index < 5; index++)
		{
			Category(shop.FurnitureGroup, 2, index);
			GameObject furniture = Sprite(root, "Furniture" + index).gameObject;
			furniture.AddComponent<UpgradeFurnitureButton>().furnitureCategory = index;
			furniture.AddComponent<FurniturePlacement>().itemPlacementPerChapter = new Vector3[UpgradeItemData.NUMOFCHAPTERS];
		}
		return shop;
	}

	static void Category(GameObject group, int type, int index)
	{
		// Sprite here is this class's helper, which returns the tk2dSprite, so .gameObject is
		// needed to add further components.
		GameObject button = Sprite(group, "Category" + type + "_" + index).gameObject;
		button.AddComponent<MeshRenderer>();
		UpgradeCategoryButton category = button.AddComponent<UpgradeCategoryButton>();
		category.ItemType = type;
		category.ItemIndex = index;
		category.IngredientsSprite = Sprite(button, "Ingredient");
	}

	/// <summary>A detail window, waiting off-screen above until it is opened.</summary>
	static GameObject Window(GameObject root, string name)
	{
		GameObject window = Child(root, name);
		// This sets the world position rather than the local one. The root is a new object at the
		// origin, so both come to y = 700.
		window.transform.position = new Vector3(0f, 700f, 0f);
		return window;
	}

	static GameObject FinishNow(GameObject window)
	{
		FinishNowButton button = Child(window, "FinishNowButton").AddComponent<FinishNowButton>();
		button.FinishNowPriceText = Text(button.gameObject, "Price");
		return button.gameObject;
	}

	static GameObject LoadingBar(GameObject window)
	{
		UpgradeLoadingBar bar = Child(window, "LoadingBar").AddComponent<UpgradeLoadingBar>();
		// The fill is a tk2dClippedSprite child of the bar, and the remaining-time text is a
		// second child.
		bar.FillBar = Child(bar.gameObject, "Fill").AddComponent<tk2dClippedSprite>();
		bar.remainingTime = Text(bar.gameObject, "RemainingTime");
		return bar.gameObject;
	}

	/// <summary>
	/// This helper and Text below shadow the Scenes methods of the same names, which are brought in
	/// by using static. Unlike those methods, they return the added component rather than the
	/// GameObject.
	/// </summary>
	static tk2dSprite Sprite(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<tk2dSprite>();
	}

	static tk2dTextMesh Text(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<tk2dTextMesh>();
	}
}
