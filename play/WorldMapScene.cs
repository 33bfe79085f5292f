using UnityEngine;
using static Scenes;

/// <summary>
/// Builds RCWorldMap: the houses of chapters 0 to 4 with their chapter dialog, the airport (extra
/// chapters) and the casino buttons, and the dialogs the map's code loads:
/// WorldMap/ExtraLevelDialog, WorldMap/LevelDialogNew and the casino dialog (UI/PopUpScreen is
/// registered by the main menu, which the game passes on its way here). LockedExtraLevelDialog()
/// builds the locked extra chapter dialog: what opens it on the map is not in src.
/// </summary>
public static class WorldMapScene
{
	public const string Name = "RCWorldMap";

	public static void Build()
	{
		Scenes.MainCamera();

		GameObject chapterDialog = ChapterDialog();
		for (int chapter = 0; chapter < 5; chapter++)
		{
			GameObject house = new GameObject("House" + chapter);
			MapHouseController controller = house.AddComponent<MapHouseController>();
			controller.UIitem = house.AddComponent<tk2dUIItem>();
			controller.ChapterDialog = chapterDialog;
			controller.chapter = chapter;
		}

		new GameObject("Airport").AddComponent<AirportController>();

		GameObject casino = new GameObject("Casino");
		MapCasinoController mapCasino = casino.AddComponent<MapCasinoController>();
		mapCasino.UIitem = casino.AddComponent<tk2dUIItem>();
		mapCasino.CasinoDialog = EngineHost.Prefab("CasinoDialog");
		mapCasino.CasinoDialog.AddComponent<CasinoDialogController>();

		EngineHost.Register("WorldMap/ExtraLevelDialog", ExtraLevelDialog());
		EngineHost.Register("WorldMap/LevelDialogNew", LevelDialog());
	}

	static GameObject ChapterDialog()
	{
		GameObject dialog = EngineHost.Prefab("ChapterDialog");
		ChapterDialogController chapter = dialog.AddComponent<ChapterDialogController>();
		chapter.box = Child(dialog, "Box");
		chapter.postcard = Sprite(chapter.box, "Postcard");
		chapter.selectedHouse = Sprite(chapter.box, "House");
		chapter.closeButton = Child(dialog, "Close");
		chapter.closeButton.AddComponent<tk2dButton>();
		chapter.buyButton = Child(chapter.box, "Buy");
		chapter.buyButton.AddComponent<tk2dButton>();
		chapter.unlockText = Text(chapter.buyButton, "UnlockText");
		chapter.requiredStarObj = Child(chapter.box, "RequiredStar");
		chapter.requiredStarText = Text(chapter.requiredStarObj, "RequiredStarText");
		return dialog;
	}

	/// <summary>The extra chapter dialog in its locked form: it can only be closed.</summary>
	public static GameObject LockedExtraLevelDialog()
	{
		GameObject dialog = EngineHost.Prefab("ExtraLevelDialogLocked");
		dialog.AddComponent<ExtraLevelControllerLocked>();
		return dialog;
	}

	static GameObject ExtraLevelDialog()
	{
		GameObject dialog = EngineHost.Prefab("ExtraLevelDialog");
		ExtraLevelController extra = dialog.AddComponent<ExtraLevelController>();
		extra.levelSG = Child(dialog, "LevelSG");
		extra.levelSG.AddComponent<tk2dButton>();
		extra.levelNY = Child(dialog, "LevelNY");
		extra.levelNY.AddComponent<tk2dButton>();
		extra.levelNYprice = Text(extra.levelNY, "Price");
		extra.closeButton = Child(dialog, "Close");
		extra.closeButton.AddComponent<tk2dButton>();
		extra.processingPage = Child(dialog, "Processing");
		return dialog;
	}

	static GameObject LevelDialog()
	{
		GameObject dialog = EngineHost.Prefab("LevelDialogNew");
		LevelDialogController levels = dialog.AddComponent<LevelDialogController>();
		levels.levelButtons = new tk2dUIItem[20];
		for (int i = 0; i < levels.levelButtons.Length; i++)
		{
			GameObject day = Child(dialog, "Day" + (i + 1));
			day.AddComponent<tk2dSprite>();
			levels.levelButtons[i] = day.AddComponent<tk2dUIItem>();
			levels.levelButtons[i].sendMessageTarget = dialog;
			levels.levelButtons[i].SendMessageOnClickMethodName = "OnLevelPress";
		}
		levels.miniGameButton = Child(dialog, "MiniGame").AddComponent<tk2dSprite>();
		return dialog;
	}
}
