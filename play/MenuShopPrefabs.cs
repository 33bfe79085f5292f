using UnityEngine;
using static Scenes;

/// <summary>
/// The shop and service pages RCMainMenu opens: the daily-reward calendar and the Google Play page
/// (the menu's dailyRewardsPrefab and GPGUIPrefab), the premium shop (Shop/Premium_Shop) and the
/// free stuff page (Shop/FreeStuff), with the fields their controllers read.
/// </summary>
public static class MenuShopPrefabs
{
	public static void Build(MainMenuController menu)
	{
		menu.dailyRewardsPrefab = DailyRewardPrefab();
		menu.GPGUIPrefab = GPGUIPrefab();
		EngineHost.Register("Shop/Premium_Shop", PremiumShopPrefab());
		EngineHost.Register("Shop/FreeStuff", FreeStuffPrefab());
	}

	/// <summary>Seven days, each with its claim button, black frame, tick and claim text.</summary>
	static GameObject DailyRewardPrefab()
	{
		GameObject prefab = EngineHost.Prefab("DailyRewards");
		DailyRewardController reward = prefab.AddComponent<DailyRewardController>();
		reward.claimButton = new GameObject[7];
		reward.frameBlack = new GameObject[7];
		reward.checkList = new GameObject[7];
		reward.textClaim = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			GameObject day = Child(prefab, "Day" + (i + 1));
			reward.claimButton[i] = Child(day, "Claim");
			reward.frameBlack[i] = Child(day, "FrameBlack");
			reward.checkList[i] = Child(day, "Check");
			reward.textClaim[i] = Child(day, "ClaimText");
		}
		return prefab;
	}

	/// <summary>The premium shop: its two lights, the converter window and text, the processing page and the overlay.</summary>
	static GameObject PremiumShopPrefab()
	{
		GameObject prefab = EngineHost.Prefab("Premium_Shop");
		PremiumShopController shop = prefab.AddComponent<PremiumShopController>();
		shop.rotatingLight = Child(prefab, "Light");
		shop.rotatingLight2 = Child(prefab, "Light2");
		shop.backButton = Child(prefab, "Back Button");
		shop.processingPage = Child(prefab, "Processing");
		shop.purchasedOverlay = Child(prefab, "RemoveAdsPurchased");
		shop.converterWindow = Child(prefab, "Converter");
		shop.convertText = Text(shop.converterWindow, "Text");
		return prefab;
	}

	static GameObject FreeStuffPrefab()
	{
		GameObject prefab = EngineHost.Prefab("FreeStuff");
		FreeStuffController page = prefab.AddComponent<FreeStuffController>();
		page.rotatingLight = Child(prefab, "Light");
		page.rotatingLight2 = Child(prefab, "Light2");
		page.backButton = Child(prefab, "Back Button");
		page.processingPage = Child(prefab, "Processing");
		return prefab;
	}

	/// <summary>The Google Play page: login and logout buttons (GPGUIController shows one of them).</summary>
	static GameObject GPGUIPrefab()
	{
		GameObject prefab = EngineHost.Prefab("GPGUI");
		GPGUIController page = prefab.AddComponent<GPGUIController>();
		page.buttonLogin = Child(prefab, "Login Button");
		page.buttonLogout = Child(prefab, "Logout Button");
		return prefab;
	}
}
