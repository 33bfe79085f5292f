/*
 * Builds the whole RCGame restaurant at run time and returns its LevelController. Build registers
 * the path-loaded prefabs and fills the "bowls", "ingredients", "drinks" and "thumbs" pools first,
 * then creates the camera, the controller root and its screens, the HUD, the kitchen, the camera
 * zoom, both trays and the seats with the customer spawner. The kitchen's "Food" object is shared:
 * the zoom animates it, and the shop tray finds its "Rack" child, so BuildKitchen has to run
 * before BuildShopTray. Customer prefabs come from CustomerPrefab, which both this file and
 * CustomerPrefabs call, so every guest gets the same components.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Builds the restaurant scene, RCGame, as Unity would load it: the camera (one world unit per
/// screen pixel, the screen centre at the origin), LevelController on the object tagged
/// GameController with the scenery, screens and loadout its paths read, the reputation bar, the
/// kitchen (bowl slots, serving table, ingredient rack, trash can), the drink and stock trays, the
/// seats and the customer spawner, the pools "bowls", "ingredients", "drinks" and "thumbs" with
/// their templates, and the prefabs the code loads by path.
/// Layout (world units): seats on y 200 at x -300..300; serving table at (0, -60), a bowl on it
/// at (0, -20); ingredient slots 0..5 on y -200 from x -200 by 70, soups 6..8 on y -320 from
/// x -150 by 100; bowl slots on y -320 at x -450/-380/-310 (small/medium/large); trash can at
/// (420, -60); the drink and stock trays open at y -151 with their slots from x -375 by 110.
/// </summary>
public static class GameScene
{
	public const string Name = "RCGame";

	/// <summary>
	/// Seat layout used by BuildSpawner: seat i sits at (SeatX[i], SeatY, 100), so five seats 150
	/// units apart from x -300 to 300.
	/// </summary>
	public const float SeatY = 200f;
	public static readonly float[] SeatX = { -300f, -150f, 0f, 150f, 300f };
	public static readonly Vector3 TablePosition = new Vector3(0f, -60f, 300f);
	public static readonly Vector3 TrashCanPosition = new Vector3(420f, -60f, 300f);
	/// <summary>
	/// Index order sets the bowl slot's x position and unlock rule: 0 small, 1 medium, 2 large.
	/// </summary>
	public static readonly string[] BowlSizes = { "small", "medium", "large" };
	/// <summary>The ingredient id each soup slot (6, 7, 8) holds.</summary>
	public static readonly int[] SoupIds = { 13, 12, 14 };

	public static LevelController Build()
	{
		// Registers the newspaper, summary screen, rate-us, starter pack, loading bar, coin-gain
		// and powerup prefabs under their load paths before anything else in the scene is built.
		RegisterPrefabs();

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		Camera cam = camera.AddComponent<Camera>();
		// The camera stays at z -100 and keeps Unity's default forward (+z), so every scene
		// object, placed at z 100 to 300, lies in front of it.
		camera.transform.position = new Vector3(0f, 0f, -100f);

		// The pools are root objects made before the level controller, so they already exist when
		// the controller and spawner are added.
		BuildPools();

		GameObject gestures = new GameObject("EasyTouch");
		gestures.AddComponent<EasyTouch>();
		new GameObject("Pause Button").AddComponent<tk2dUIItem>();

		GameObject root = new GameObject("LevelController");
		root.tag = "GameController";
		LevelController level = root.AddComponent<LevelController>();
		level.gestureObj = gestures;
		level.backgroundDay = Sprite(root, "BackgroundDay");
		level.backgroundDay.AddComponent<DayToNightController>();
		level.backgroundNight = Sprite(root, "BackgroundNight");
		level.carDay = Sprite(root, "CarDay");
		level.carNight = Sprite(root, "CarNight");
		level.pantry = Sprite(root, "Pantry");
		level.wall = Sprite(root, "Wall");
		level.rack = Sprite(root, "Rack");
		level.table = Sprite(root, "Table");
		level.heart = Sprite(root, "Heart");
		level.starBar = Sprite(root, "StarBar");
		level.CelebrityProps = Sprite(root, "CelebrityProps");
		// Ready and last-order texts start 500 units above the root's origin, at z 50 relative to
		// the root.
		level.readyText = Sprite(root, "ReadyText", 0f, 500f, 50f);
		level.lastOrderText = Sprite(root, "LastOrderText", 0f, 500f, 50f);
		level.goButton = Child(root, "Go Button");
		level.gameOverScreen = Child(root, "GameOverScreen");
		level.gameOverScreen.SetActive(false);
		// The pause screen and loadout are children of the root; BuildPauseScreen hides the pause
		// screen, while the loadout stays active.
		level.pauseScreen = BuildPauseScreen(root);
		level.loadout = BuildLoadout(root);

		// The HUD's HealthController gets the same StarBar object that LevelController holds, so
		// both refer to one sprite.
		BuildHud(root, level.starBar);
		GameObject serveTable, trashCan;
		GameObject food = BuildKitchen(out serveTable, out trashCan);

		CameraAnimation zoom = root.AddComponent<CameraAnimation>();
		zoom.targetCamera = cam;
		// Start and end orthographic sizes both copy the camera's current size, and every start
		// and end scale below is Vector3.one, so as set up here the zoom's endpoints match.
		zoom.startOrthoSizeValue = zoom.endOrthoSizeValue = cam.orthographicSize;
		zoom.duration = 1f;
		zoom.Wall = level.wall;
		zoom.ServeTable = serveTable;
		zoom.Food = food;
		zoom.TrashCan = trashCan;
		zoom.startWallSizeValue = zoom.endWallSizeValue = Vector3.one;
		zoom.startTableSizeValue = zoom.endTableSizeValue = Vector3.one;
		zoom.startFoodSizeValue = zoom.endFoodSizeValue = Vector3.one;
		zoom.startTrashCanSizeValue = zoom.endTrashCanSizeValue = Vector3.one;
		level.cameraAnim = zoom;

		BuildDrinkTray();
		BuildShopTray(food);
		BuildSpawner(root);
		// The tutorial objects are added only when LevelData's levelIndex is 0.
		if (LevelData.Instance.levelIndex == 0) TutorialScene.Build(root);
		return level;
	}

	// ---- helpers ------------------------------------------------------------------------------

	public static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject child = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent; a
		// child of Food at (0, 0, 300) placed at y -320 ends at world z 300.
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(x, y, z);
		return child;
	}

	public static GameObject Sprite(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject child = Child(parent, name, x, y, z);
		child.AddComponent<tk2dSprite>();
		return child;
	}

	/// <summary>
	/// Text takes no z, so text children always sit at their parent's depth.
	/// </summary>
	public static GameObject Text(GameObject parent, string name, float x = 0f, float y = 0f)
	{
		GameObject child = Child(parent, name, x, y);
		child.AddComponent<tk2dTextMesh>();
		return child;
	}

	public static BoxCollider Box(GameObject go, float width, float height)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		// Every collider built here is one unit deep; only width and height vary.
		box.size = new Vector3(width, height, 1f);
		return box;
	}

	/// <summary>A root object at a world position.</summary>
	static GameObject Place(string name, Vector3 position)
	{
		// Unlike Child, Place sets a world position and leaves the object at the scene root.
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go;
	}

	// ---- the level's screens and HUD ---------------------------------------------------------

	static GameObject BuildPauseScreen(GameObject root)
	{
		// Only the sound and music buttons are wired into the controller.
		GameObject pause = Child(root, "PauseScreen");
		PauseScreenController controller = pause.AddComponent<PauseScreenController>();
		controller.soundButton = Sprite(pause, "SoundButton");
		controller.musicButton = Sprite(pause, "MusicButton");
		pause.SetActive(false);
		return pause;
	}

	static GameObject BuildLoadout(GameObject root)
	{
		GameObject loadout = Child(root, "Loadout");
		LoadoutController controller = loadout.AddComponent<LoadoutController>();
		// Selector order gives their indices: 0 Ocha, 1 Rep, 2 Coin.
		controller.selectors = new GameObject[] { Child(loadout, "OchaSelector"), Child(loadout, "RepSelector"), Child(loadout, "CoinSelector") };
		controller.titleText = Text(loadout, "Title");
		controller.objectiveText1 = Text(loadout, "Objective1");
		controller.objectiveText3 = Text(loadout, "Objective3");
		controller.HintObj = Child(loadout, "Hint");
		return loadout;
	}

	static void BuildHud(GameObject root, GameObject starBar)
	{
		// Timer and earnings texts get their view components only; nothing else holds a reference
		// to them.
		Text(root, "Timer").AddComponent<TimerView>();
		Text(root, "Earnings").AddComponent<EarningsView>();

		GameObject health = Child(root, "Health");
		HealthController controller = health.AddComponent<HealthController>();
		controller.repBar = Sprite(health, "RepBar");
		controller.repChangeAnim = Child(health, "RepChange");
		// The reputation-change animation starts hidden.
		controller.repChangeAnim.AddComponent<tk2dAnimatedSprite>();
		controller.repChangeAnim.SetActive(false);
		controller.starBar = starBar;
		controller.goalText = Text(health, "Goal");
	}

	// ---- the kitchen -------------------------------------------------------------------------

	/// <summary>The serving table, bowl slots, ingredient rack and trash can; returns the food rack (the camera zoom's Food).</summary>
	static GameObject BuildKitchen(out GameObject table, out GameObject trash)
	{
		// The serving table gets a 400 by 40 collider and a hidden bowl shadow 40 units above its
		// centre, one unit further back.
		table = Place("ServingTable", TablePosition);
		Box(table, 400f, 40f);
		ServingTable serving = table.AddComponent<ServingTable>();
		serving.bowlShadow = Sprite(table, "BowlShadow", 0f, 40f, 1f);
		serving.bowlShadow.SetActive(false);

		trash = Place("TrashCan", TrashCanPosition);
		trash.AddComponent<tk2dSprite>();
		Box(trash, 80f, 80f);
		trash.AddComponent<TrashCanController>();

		GameObject food = Place("Food", new Vector3(0f, 0f, 300f));
		for (int i = 0; i < BowlSizes.Length; i++)
		{
			// Slot x is -450 + 70 * i: small -450, medium -380, large -310, all at y -320 under
			// Food.
			GameObject slot = Sprite(food, "BowlSlot_" + BowlSizes[i], -450f + 70f * i, -320f);
			slot.AddComponent<tk2dSpriteAnimator>();
			Box(slot, 60f, 60f);
			BowlSlots bowls = slot.AddComponent<BowlSlots>();
			bowls.bowlSize = BowlSizes[i];
			// Orders name a medium bowl from chapter 0 day 11, a large one from chapter 1.
			bowls.minChapter = i == 2 ? 1 : 0;
			bowls.minLevel = i == 1 ? 11 : 0;
		}

		// The rack object holds only the RackController; the nine slots are children of Food
		// beside it, and the rack reaches them through ingredientRacks.
		GameObject rack = Child(food, "Rack");
		RackController rackController = rack.AddComponent<RackController>();
		rackController.ingredientRacks = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			// Slots 0 to 5 are ingredients at x -200 + 70 * i on y -200 (slot 3 at x 10); slots 6
			// to 8 are soups at x -150 + 100 * (i - 6) on y -320 (slot 7 at x -50).
			GameObject slot = i < 6 ? Sprite(food, "IngredientSlot" + i, -200f + 70f * i, -200f) : Sprite(food, "SoupSlot" + i, -150f + 100f * (i - 6), -320f);
			Box(slot, 60f, 60f);
			IngredientSlots ingredient = slot.AddComponent<IngredientSlots>();
			// slotNumber equals the slot's index in ingredientRacks, so both name the same slot.
			ingredient.slotNumber = i;
			ingredient.rackController = rack;
			if (i < 6)
			{
				slot.AddComponent<MeshRenderer>();
				ingredient.ingredientsSprite = Sprite(slot, "Ingredients").GetComponent<tk2dSprite>();
			}
			else
			{
				// Soup slots get a fixed ingredient id from SoupIds: slot 6 gets 13, slot 7 gets
				// 12, slot 8 gets 14; ingredient slots get no id here.
				ingredient.ingredientID = SoupIds[i - 6];
				ingredient.lid = Sprite(slot, "Lid");
				ingredient.soupAnim = Sprite(slot, "Soup");
			}
			rackController.ingredientRacks[i] = slot;
		}
		return food;
	}

	// ---- the drink tray and the stock tray ---------------------------------------------------

	static void BuildDrinkTray()
	{
		// The drink tray and the shop tray are both placed at (0, -485, 200), so they overlap in
		// the same spot.
		GameObject tray = Place("DrinkTray", new Vector3(0f, -485f, 200f));
		DrinkController drinks = tray.AddComponent<DrinkController>();
		drinks.trayText = Text(tray, "TrayText");

		// Ocha is slot 0 at x -375, the first position of the tray's 110-unit spacing, one unit in
		// front of the tray.
		GameObject ocha = Sprite(tray, "Ocha", -375f, 0f, -1f);
		ocha.tag = "Ocha";
		Box(ocha, 80f, 80f);
		Ocha tea = ocha.AddComponent<Ocha>();
		tea.slotNumber = 0;
		tea.quantityLabel = Text(ocha, "Quantity");
		tea.productImage = Sprite(ocha, "Product");
		tea.BuyButton = Sprite(ocha, "BuyButton");
		tea.PopUpOchaScreen = Child(ocha, "PopUpOcha");
		// The Ocha pop-up starts hidden.
		tea.PopUpOchaScreen.SetActive(false);

		for (int i = 1; i <= 6; i++)
		{
			// Drink slots 1 to 6 continue the spacing at x -375 + 110 * i: slot 1 at -265, slot 6
			// at 285.
			GameObject slot = Sprite(tray, "DrinkSlot" + i, -375f + 110f * i, 0f, -1f);
			Box(slot, 80f, 80f);
			DrinkSlots drink = slot.AddComponent<DrinkSlots>();
			drink.slotNumber = i;
			// Every drink slot starts with the first entry of DrinkUpgradeQuantity.
			drink.ingredientQuantity = UpgradeItemData.DrinkUpgradeQuantity[0];
			drink.quantityLabel = Text(slot, "Quantity");
			drink.queueQuantityLabel = Text(slot, "Queue");
			drink.Lid = Sprite(slot, "Lid");
			drink.productImage = Sprite(slot, "Product");
		}
	}

	static void BuildShopTray(GameObject food)
	{
		GameObject tray = Place("ShopTray", new Vector3(0f, -485f, 200f));
		ShopController shop = tray.AddComponent<ShopController>();
		shop.normalDeliveryText = Text(tray, "NormalDelivery");
		shop.expressDeliveryText = Text(tray, "ExpressDelivery");
		shop.trayText = Text(tray, "TrayText");
		shop.totalOrderText = Text(tray, "TotalOrder");
		// FindChild depends on BuildKitchen having already created the "Rack" child under Food.
		shop.rackController = food.transform.FindChild("Rack").gameObject;
		shop.shopItems = new GameObject[6];
		shop.shopLids = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject item = Sprite(tray, "ShopItem" + i, -375f + 110f * i, 0f, -1f);
			ShopItemController controller = item.AddComponent<ShopItemController>();
			controller.shopController = tray;
			// shopItemNumber is the item's index in shopItems and shopLids.
			controller.shopItemNumber = i;
			controller.image = Sprite(item, "Image");
			controller.nameText = Text(item, "Name");
			controller.priceText = Text(item, "Price");
			controller.itemHighlight = Sprite(item, "Highlight");
			controller.itemHighlight.SetActive(false);
			shop.shopItems[i] = item;
			// Each lid shares its item's x but sits at z -2, one unit in front of the item, and
			// starts hidden.
			shop.shopLids[i] = Sprite(tray, "ShopLid" + i, -375f + 110f * i, 0f, -2f);
			shop.shopLids[i].SetActive(false);
		}
	}

	// ---- seats and customers -----------------------------------------------------------------

	static void BuildSpawner(GameObject root)
	{
		CustomerSpawner spawner = root.AddComponent<CustomerSpawner>();
		// The seat array is sized from SeatX, so adding an x value adds a seat.
		spawner.seats = new CustomerSeat[SeatX.Length];
		for (int i = 0; i < SeatX.Length; i++)
		{
			CustomerSeat seat = Place("Seat" + i, new Vector3(SeatX[i], SeatY, 100f)).AddComponent<CustomerSeat>();
			// seatNumber equals the seat's index in spawner.seats.
			seat.seatNumber = i;
			spawner.seats[i] = seat;
		}
		// The four ordinary guests come first, followed by the chapter's celebrities when GameData
		// marks them bought.
		spawner.customerPrefabs = CustomerPrefabs.DayGuests(OrdinaryCustomers(), LevelData.Instance.chapter);
		// May be null on days with no announced guest.
		spawner.newspaperCustomer = NewspaperGuest(LevelData.Instance.chapter, LevelData.Instance.level);
	}

	/// <summary>The ordinary guests of every day: girl, boy, woman, man (customer codes 0 to 3).</summary>
	public static List<GameObject> OrdinaryCustomers()
	{
		return new List<GameObject>
		{
			CustomerPrefab<NormalCustomer>("Girl", 0, "F"),
			CustomerPrefab<NormalCustomer>("Boy", 1, "M"),
			CustomerPrefab<NormalCustomer>("Woman", 2, "F"),
			CustomerPrefab<NormalCustomer>("Man", 3, "M"),
		};
	}

	/// <summary>
	/// The guest the day's newspaper announces (LevelController's Intro names the days), or null:
	/// the special and celebrity customers' prefabs are added here.
	/// </summary>
	public static GameObject NewspaperGuest(int chapter, int level)
	{
		switch (chapter * 100 + level)
		{
			// The key is chapter * 100 + level (chapter 3 day 4 gives 304), and every key falls to
			// default, so the result is exactly CustomerPrefabs.NewspaperGuest for the same
			// chapter and level.
			default: return CustomerPrefabs.NewspaperGuest(chapter, level);
		}
	}

	/// <summary>
	/// A customer prefab with what CustomerController reads: tag Customer, sprite, animator (the
	/// idle, menu and eating clips loop), collider, Targetable, the "Noodle" and "SteamEffect"
	/// children, and for a NormalCustomer its two effect icons.
	/// </summary>
	public static GameObject CustomerPrefab<T>(string name, int code, string gender) where T : CustomerController
	{
		GameObject prefab = EngineHost.Prefab(name);
		prefab.tag = "Customer";
		prefab.AddComponent<tk2dSprite>();
		// Only these five clips are listed as looping on the animator.
		prefab.AddComponent<tk2dSpriteAnimator>().loopingClips = new string[] { "idle_normal", "idle_bored", "idle_angry", "menu", "eating" };
		Box(prefab, 100f, 150f);
		prefab.AddComponent<Targetable>();
		T customer = prefab.AddComponent<T>();
		// The code sets the customer type; CustomerPrefabs uses it, e.g. 11 for the sumo and 14
		// for the bodyguard.
		customer.customerCode = code;
		customer.customerGender = gender;
		customer.eatingOverlay = Sprite(prefab, "Noodle");
		customer.SteamEffect = Sprite(prefab, "SteamEffect");
		NormalCustomer normal = customer as NormalCustomer;
		// Only NormalCustomer instances get the two effect icons, at (-40, 60) and (40, 60)
		// relative to the customer.
		if (normal != null) normal.effects = new GameObject[] { Sprite(prefab, "Effect1", -40f, 60f), Sprite(prefab, "Effect2", 40f, 60f) };
		return prefab;
	}

	// ---- pools -------------------------------------------------------------------------------

	static SpawnPool Pool(string name, params GameObject[] templates)
	{
		SpawnPool pool = new GameObject(name).AddComponent<SpawnPool>();
		// The pool is named and its object shares that name, "bowls" or "thumbs" for example.
		pool.poolName = name;
		// Templates are added in argument order; the thumbs pool holds patience bar, tap, order
		// thumb and cross.
		foreach (GameObject template in templates) pool.prefabs.Add(template.transform);
		return pool;
	}

	static void BuildPools()
	{
		Pool("bowls", BowlTemplate());

		List<GameObject> ingredients = new List<GameObject>();
		foreach (string ingredientName in IngredientNames)
		{
			GameObject ingredient = EngineHost.Prefab(ingredientName);
			ingredient.tag = "Ingredient";
			// Sprite names come from the lower-cased ingredient name, e.g. "Kobe" becomes
			// "ingredients_kobe".
			ingredient.AddComponent<tk2dSprite>().SetSprite("ingredients_" + ingredientName.ToLower());
			Box(ingredient, 40f, 40f);
			ingredient.AddComponent<Ingredients>().ingredientName = ingredientName;
			ingredients.Add(ingredient);
		}
		Pool("ingredients", ingredients.ToArray());

		GameObject drink = EngineHost.Prefab("Drinks");
		drink.AddComponent<tk2dSprite>();
		Box(drink, 40f, 60f);
		drink.AddComponent<Drink>();
		Pool("drinks", drink);

		GameObject patience = EngineHost.Prefab("PatienceBar");
		// The patience bar's only component here is a clipped sprite on its Progress child.
		Child(patience, "Progress").AddComponent<tk2dClippedSprite>();
		GameObject tap = EngineHost.Prefab("Tap");
		tap.AddComponent<tk2dSprite>();
		GameObject order = EngineHost.Prefab("OrderThumb");
		order.AddComponent<tk2dSprite>();
		OrderThumbObject thumb = order.AddComponent<OrderThumbObject>();
		thumb.Food = Sprite(order, "Food");
		thumb.Drink = Sprite(order, "Drink");
		GameObject cross = EngineHost.Prefab("Cross");
		cross.AddComponent<tk2dSprite>();
		// The cross floats for one second.
		cross.AddComponent<FloatingObjects>().duration = 1f;
		Pool("thumbs", patience, tap, order, cross);
	}

	/// <summary>The ingredient names of RecipeController.ingredientArray: the "ingredients" pool's templates.</summary>
	static readonly string[] IngredientNames = { "Noodle", "Beef", "Kobe", "Pork", "Nori", "Egg", "Shrimp", "Veggie", "Naruto", "Prawn", "Chicken", "Burger", "Shio", "Shoyu", "Spicy" };

	static GameObject BowlTemplate()
	{
		GameObject bowl = EngineHost.Prefab("Bowl");
		bowl.tag = "Bowl";
		bowl.AddComponent<tk2dSprite>();
		Box(bowl, 80f, 60f);
		AreaTargetTracker tracker = bowl.AddComponent<AreaTargetTracker>();
		// Each pooled bowl tracks targets within 150 units.
		tracker.range = 150f;
		Bowl controller = bowl.AddComponent<Bowl>();
		bowl.AddComponent<BowlTracker>();
		controller.bowlIngredients = new GameObject[6];
		// Six ingredient sprites, Ingredient0 to Ingredient5, fill bowlIngredients in index order.
		for (int i = 0; i < controller.bowlIngredients.Length; i++) controller.bowlIngredients[i] = Sprite(bowl, "Ingredient" + i);
		controller.ramenAnimation = Child(bowl, "Ramen");
		controller.ramenAnimation.AddComponent<tk2dAnimatedSprite>();
		controller.bowlOverlay = Sprite(bowl, "Overlay");
		controller.ramenSmoke = Sprite(bowl, "Smoke");
		controller.ramenSmoke.AddComponent<RamenSmokeController>();
		controller.noodle = Sprite(bowl, "Noodle");
		return bowl;
	}

	// ---- prefabs loaded by path --------------------------------------------------------------

	static void RegisterPrefabs()
	{
		GameObject newspaper = EngineHost.Prefab("Newspaper");
		newspaper.AddComponent<tk2dSprite>();
		newspaper.AddComponent<NewspaperController>();
		EngineHost.Register("UI/Newspaper", newspaper);

		EngineHost.Register("UI/SummaryScreen", SummaryScreenPrefab());
		EngineHost.Register("UI/Prefab_RateUs", EngineHost.Prefab("Prefab_RateUs").AddComponent<RateUsController>().gameObject);

		GameObject starterPack = EngineHost.Prefab("StarterPack");
		starterPack.AddComponent<StarterPackController>().currentSprite = Sprite(starterPack, "Pack").GetComponent<tk2dSprite>();
		EngineHost.Register("UI/StarterPack", starterPack);

		GameObject loadingBar = EngineHost.Prefab("LoadingBar");
		GameObject bar = Sprite(loadingBar, "Bar");
		// The bar's x scale starts at zero, so the loading bar begins with no width.
		bar.transform.localScale = new Vector3(0f, 1f, 1f);
		loadingBar.AddComponent<LoadingBarController>().loadingBar = bar;
		EngineHost.Register("UI/LoadingBar", loadingBar);

		foreach (string coin in new string[] { "GoldGain", "SilverGain", "CopperGain" })
		{
			GameObject gain = EngineHost.Prefab(coin);
			CoinIndicatorController indicator = gain.AddComponent<CoinIndicatorController>();
			indicator.coinAmount = Text(gain, "Amount");
			EngineHost.Register("UI/" + coin, gain);
		}

		GameObject powerup = EngineHost.Prefab("powerup");
		powerup.AddComponent<tk2dSprite>();
		powerup.AddComponent<tk2dSpriteAnimator>();
		EngineHost.Register("Shop/powerup", powerup);
	}

	static GameObject SummaryScreenPrefab()
	{
		GameObject summary = EngineHost.Prefab("SummaryScreen");
		SummaryScreenController controller = summary.AddComponent<SummaryScreenController>();
		controller.star1 = Sprite(summary, "Star1");
		controller.star2 = Sprite(summary, "Star2");
		controller.star3 = Sprite(summary, "Star3");
		controller.bright1 = Sprite(summary, "Bright1");
		controller.bright2 = Sprite(summary, "Bright2");
		controller.bright3 = Sprite(summary, "Bright3");
		// Seven score texts, Score0 to Score6, fill scores in index order.
		controller.scores = new GameObject[7];
		for (int i = 0; i < 7; i++) controller.scores[i] = Text(summary, "Score" + i);
		controller.topText = Sprite(summary, "TopText");
		controller.summaryScreenObject = Child(summary, "Summary");
		controller.promptNextLevelScreen = Child(summary, "PromptNextLevel");
		controller.notificationObject = Child(summary, "Notification");
		// The notification is hidden before its text child is added; the child is created under
		// the inactive parent.
		controller.notificationObject.SetActive(false);
		controller.notificationText = Text(controller.notificationObject, "Text").GetComponent<tk2dTextMesh>();
		// The description text belongs to the next-level prompt, not to the summary root.
		controller.descriptionText = Text(controller.promptNextLevelScreen, "Description").GetComponent<tk2dTextMesh>();
		controller.videoButton = Sprite(summary, "VideoButton");
		controller.videoButton.AddComponent<tk2dButton>();
		return summary;
	}
}
