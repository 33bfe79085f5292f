using UnityEngine;
using static Scenes;

/// <summary>
/// Builds RCMainMenu: the menu controller on its sliding panel (menu, new game, credits, profile,
/// photo book and recipe book pages), the three profile slots, the settings toggles, and the
/// prefabs the menu loads: UI/PopUpScreen, the credits, the photo book and the recipe book.
/// </summary>
public static class MainMenuScene
{
	public const string Name = "RCMainMenu";

	public static MainMenuController Build()
	{
		GameObject camera = Scenes.MainCamera();
		new GameObject("EasyTouch").AddComponent<EasyTouch>();

		GameObject root = new GameObject("MainMenu");
		MainMenuController menu = root.AddComponent<MainMenuController>();
		GameObject panel = Child(root, "MenuPanel");
		menu.menuPanel = panel;
		menu.backButton = Child(root, "Back Button");
		menu.backButton.SetActive(false);
		menu.exitButton = Child(root, "Exit Button");
		menu.versionText = Child(root, "Version").AddComponent<tk2dTextMesh>();
		Child(root, "ProfileText").AddComponent<tk2dTextMesh>();

		// Page 0, the menu itself, with its decorations.
		menu.newGameButton = Child(panel, "New Game Button");
		menu.continueButton = Child(panel, "Continue Button");
		menu.socialPlatformButton = Sprite(panel, "Social Platform Button");
		menu.musicButton = Child(panel, "Music Button").AddComponent<tk2dSprite>();
		menu.musicButton.SetSprite("music-on-button");
		menu.soundButton = Child(panel, "Sound Button").AddComponent<tk2dSprite>();
		menu.soundButton.SetSprite("sound-on-button");
		menu.rotatingLight = Child(panel, "Light").transform;
		menu.rotatingLight2 = Child(panel, "Light2").transform;
		menu.antenna = Child(panel, "Antenna");
		menu.windmill = Child(panel, "Windmill");

		BuildNewGamePage(menu, Child(panel, "NewGame"));
		BuildProfilePage(Child(panel, "Profiles"));

		menu.creditsPrefab = EngineHost.Prefab("Credits");
		menu.photobookPrefab = PhotoBookPrefab();
		menu.recipebookPrefab = RecipeBookPrefab();
		EngineHost.Register("UI/PopUpScreen", PopUpPrefab());
		ShopPrefabs(menu);
		return menu;
	}

	/// <summary>
	/// The shop pages the menu opens (premium shop, free stuff, daily reward, Google Play UI),
	/// built by MenuShopPrefabs.
	/// </summary>
	static void ShopPrefabs(MainMenuController menu)
	{
		MenuShopPrefabs.Build(menu);
	}

	/// <summary>Page 1, slid to from x 1940: the boy and girl picks, the character card and Go.</summary>
	static void BuildNewGamePage(MainMenuController menu, GameObject page)
	{
		page.transform.localPosition = new Vector3(1940, 0, 0);
		menu.goButton = Child(page, "Go Button");
		menu.goButton.AddComponent<tk2dUIItem>();
		menu.goButton.SetActive(false);
		menu.boyChar = Child(page, "Boy");
		menu.boyChar.AddComponent<BoxCollider>();
		menu.girlChar = Child(page, "Girl");
		menu.girlChar.AddComponent<BoxCollider>();
		menu.girlChar.transform.localPosition = new Vector3(200, 0, 0);
		menu.boyCharColor = Child(menu.boyChar, "Color");
		menu.girlCharColor = Child(menu.girlChar, "Color");
		menu.girlCharColor.SetActive(false);
		menu.charImage = Child(page, "CharImage");
		menu.charImage.AddComponent<tk2dSprite>().SetSprite("chara-boy");
		menu.arrow = Child(page, "Arrow");
		menu.nameText = Child(page, "Name").AddComponent<tk2dTextMesh>();
	}

	/// <summary>Page 5, slid to from y 2000: the three save slots and the texts Profile finds by name.</summary>
	static void BuildProfilePage(GameObject page)
	{
		page.transform.localPosition = new Vector3(0, -2000, 0);
		ProfileController profiles = page.AddComponent<ProfileController>();
		profiles.btnProfile = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			profiles.btnProfile[i] = Child(page, "Profile" + i);
			profiles.btnProfile[i].AddComponent<Profile>();
			foreach (string text in new[] { "ButtonTxt", "ChapterTxt", "MoneyTxt", "DiamondTxt", "StarsTxt" })
				Child(profiles.btnProfile[i], text + i).AddComponent<tk2dTextMesh>();
		}
	}

	/// <summary>The popup: a text and three buttons, each with its label; PopUpController fills them.</summary>
	static GameObject PopUpPrefab()
	{
		GameObject prefab = EngineHost.Prefab("PopUpScreen");
		PopUpController popup = prefab.AddComponent<PopUpController>();
		popup.popupText = Text(prefab, "Text");
		popup.buttons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			popup.buttons[i] = Child(prefab, "Button" + i);
			Child(popup.buttons[i], "Label").AddComponent<tk2dTextMesh>();
		}
		return prefab;
	}

	static readonly string[] Normals = { "girl", "boy", "woman", "man", "granma", "grampa", "MCboy", "chong", "hobo", "SGboy", "SGgirl" };
	static readonly string[] Specials = { "monk", "tourist", "yakuza", "sumo", "idol", "bodyguard", "sis", "mario", "john", "ghost" };
	static readonly string[] Shops = { "shop_1", "shop_2", "shop_3", "shop_4", "shop_5", "shop_6", "shop_7" };
	static readonly string[] Celebrities = { "celeb_Ramsey", "celeb_Emma", "celeb_Cage", "celeb_Kim-J", "celeb_Leo", "celeb_freddie", "celeb_cameraman", "celeb_Kim-K", "celeb_MJ" };

	/// <summary>
	/// The photo book: four tabs, each with its detail image, selector and a row of gallery buttons
	/// (80 apart, a row per tab), and the shared name and description texts.
	/// </summary>
	static GameObject PhotoBookPrefab()
	{
		GameObject prefab = EngineHost.Prefab("PhotoBook");
		PhotoBookController book = prefab.AddComponent<PhotoBookController>();
		book.descriptionText = Text(prefab, "Description");
		book.nameText = Text(prefab, "Name");

		book.peopleTab = Child(prefab, "PeopleTab");
		book.shopsTab = Child(prefab, "ShopsTab");
		book.specialTab = Child(prefab, "SpecialTab");
		book.celebrityTab = Child(prefab, "CelebrityTab");
		book.peopleTabTransform = book.peopleTab.transform;
		book.shopsTabTransform = book.shopsTab.transform;
		book.specialTabTransform = book.specialTab.transform;
		book.celebrityTabTransform = book.celebrityTab.transform;

		book.normals = Gallery(book, "normal", Normals, 200, out book.peopleImage, out book.normalSelector);
		book.specials = Gallery(book, "special", Specials, 100, out book.specialImage, out book.specialSelector);
		book.shops = Gallery(book, "shop", Shops, 0, out book.shopImage, out book.shopSelector);
		Gallery(book, "celebrity", Celebrities, -100, out book.celebrityImage, out book.celebritySelector);
		book.peopleImageTransform = book.peopleImage.transform;
		book.specialImageTransform = book.specialImage.transform;
		book.shopImageTransform = book.shopImage.transform;
		book.celebrityImageTransform = book.celebrityImage.transform;
		return book.gameObject;
	}

	static GameObject[] Gallery(PhotoBookController book, string category, string[] names, float y, out GameObject image, out GameObject selector)
	{
		image = Sprite(book.gameObject, category + "Image");
		selector = Child(book.gameObject, category + "Selector");
		GameObject[] buttons = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			buttons[i] = Child(book.gameObject, names[i]);
			buttons[i].transform.localPosition = new Vector3(-400 + 80 * i, y, 0);
			buttons[i].AddComponent<tk2dSprite>();
			buttons[i].AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
			GalleryButtonController button = buttons[i].AddComponent<GalleryButtonController>();
			button.category = category;
			button.nama = names[i];
			button.descriptionText = book.descriptionText;
			button.nameText = book.nameText;
			button.selector = selector;
			button.detailImage = image;
		}
		return buttons;
	}

	/// <summary>
	/// The recipe book: one button per recipe with the shared preview (bowl, animated ramen,
	/// overlay, name and description), and the scroll bar that follows the book's camera.
	/// </summary>
	static GameObject RecipeBookPrefab()
	{
		GameObject prefab = EngineHost.Prefab("RecipeBook");
		GameObject selector = Child(prefab, "Selector");
		GameObject bowl = Child(prefab, "Bowl");
		bowl.AddComponent<tk2dSprite>();
		GameObject ramen = Child(prefab, "Ramen");
		ramen.AddComponent<tk2dAnimatedSprite>();
		GameObject overlay = Child(prefab, "Overlay");
		overlay.AddComponent<tk2dSprite>();
		GameObject textName = Child(prefab, "Name");
		textName.AddComponent<tk2dTextMesh>();
		GameObject textDescription = Child(prefab, "Description");
		textDescription.AddComponent<tk2dTextMesh>();
		for (int i = 0; i < RecipeController.NUMOFRECIPES; i++)
		{
			RamenRecipeButton button = Child(prefab, "Recipe" + i).AddComponent<RamenRecipeButton>();
			button.transform.localPosition = new Vector3(-300 + 150 * (i % 5), 300 - 120 * (i / 5), 0);
			button.index = i;
			button.thumbnail = Sprite(button.gameObject, "Thumbnail");
			button.selector = selector;
			button.bowl = bowl;
			button.ramen = ramen;
			button.overlay = overlay;
			button.textName = textName;
			button.textDescription = textDescription;
		}

		ScrollBarController scrollBar = Child(prefab, "ScrollBar").AddComponent<ScrollBarController>();
		scrollBar.Scrollcamera = Child(prefab, "ScrollCamera");
		scrollBar.cameraMinY = -600;
		scrollBar.cameraMaxY = 0;
		scrollBar.scrollbarMinY = -300;
		scrollBar.scrollbarMaxY = 300;
		return prefab;
	}
}
