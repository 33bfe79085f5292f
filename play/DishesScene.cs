using UnityEngine;
using static Scenes;

/// <summary>
/// Builds the dish-washing mini-game scene, RCDishes: the camera, EasyTouch, the pause button, the
/// controller with its texts and panels, the bowl slot, the sink, the water, the sponge, the one
/// reused bowl, the stacking station, the summary screen and the clean-bowl prefab. The camera sits
/// at the origin with one world unit per screen pixel; a touch picks the collider nearest the
/// camera, so the sink lies in front of the water and the bowl in it.
/// </summary>
public static class DishesScene
{
	public const string Name = "RCDishes";

	public static DishesController Build()
	{
		GameObject camera = Scenes.MainCamera();
		new GameObject("EasyTouch").AddComponent<EasyTouch>();
		new GameObject("Pause Button").AddComponent<tk2dUIItem>();

		GameObject cleanBowl = EngineHost.Prefab("CleanBowl");
		cleanBowl.AddComponent<tk2dSprite>();
		EngineHost.Register("Dishes/CleanBowl", cleanBowl);

		GameObject root = new GameObject("Dishes");
		DishesController dishes = root.AddComponent<DishesController>();
		dishes.objCamera = camera;
		dishes.minigameText = Text(root, "MinigameText");
		dishes.cleanText = Text(root, "CleanText");
		dishes.textTime = Text(root, "Time");
		dishes.textScore = Text(root, "Score");
		dishes.textScoreBar = Sprite(root, "ScoreBar");
		dishes.readyText = Sprite(root, "Ready");
		dishes.readyText.transform.localPosition = new Vector3(0, 500, 0);
		dishes.faucetLeft = Sprite(root, "FaucetLeft");
		dishes.loadout = Child(root, "Loadout");
		dishes.tutorial = Child(root, "Tutorial");
		dishes.tutorial.SetActive(false);
		dishes.nextButton = Child(root, "Next");
		dishes.pauseScreen = Child(root, "Pause");
		dishes.pauseScreen.SetActive(false);

		Trigger(Child(root, "BowlSlot"), new Vector3(350, -100, 200), new Vector3(150, 150, 1)).AddComponent<BowlSpawner>();
		Trigger(Child(root, "Sink"), new Vector3(0, -80, 100), new Vector3(300, 80, 1)).AddComponent<SinkController>();
		Trigger(Child(root, "Station"), new Vector3(-480, -100, 300), new Vector3(200, 300, 1)).tag = "Station";

		dishes.water = Trigger(Child(root, "Water"), new Vector3(0, -80, 195), new Vector3(100, 80, 1));
		dishes.water.tag = "Water";
		WaterController water = dishes.water.AddComponent<WaterController>();
		water.water = Child(dishes.water, "WaterAnimation");
		water.water.AddComponent<tk2dAnimatedSprite>();

		// Out of sight where SpongeController puts it when the finger lifts.
		dishes.objSponge = Trigger(Child(root, "Sponge"), new Vector3(0, 616, 205), new Vector3(60, 60, 1));
		dishes.objSponge.tag = "Sponge";
		dishes.objSponge.AddComponent<SpongeController>().objCamera = camera;
		dishes.objSponge.AddComponent<TrailRenderer>();

		dishes.objPlate = Trigger(Child(root, "Bowl"), Vector3.zero, new Vector3(100, 60, 1));
		dishes.objPlate.tag = "Bowl";
		PlateController plate = dishes.objPlate.AddComponent<PlateController>();
		plate.dirtinessStart = 9;
		GameObject bowlSprite = Child(dishes.objPlate, "Sprite");
		bowlSprite.AddComponent<tk2dSprite>();
		bowlSprite.AddComponent<MeshRenderer>().enabled = false;

		dishes.summaryScreen = Child(root, "SummaryScreen");
		BuildSummary(dishes.summaryScreen.AddComponent<DishesSummaryScreen>());
		dishes.summaryScreen.SetActive(false);
		return dishes;
	}

	static void BuildSummary(DishesSummaryScreen summary)
	{
		GameObject screen = summary.gameObject;
		summary.star1 = Child(screen, "Star1");
		summary.star2 = Child(screen, "Star2");
		summary.star3 = Child(screen, "Star3");
		summary.bright1 = Child(screen, "Bright1");
		summary.bright2 = Child(screen, "Bright2");
		summary.bright3 = Child(screen, "Bright3");
		summary.score1 = Text(screen, "Score");
		summary.score2 = Text(screen, "CleanBowls");
		summary.totalMoney = Text(screen, "TotalMoney");
		summary.totalDiamond = Text(screen, "TotalDiamond");
		summary.scoreBar = Child(screen, "ScoreBar");
		summary.starBar = Sprite(screen, "StarBar");
		summary.topText = Sprite(screen, "TopText");
		summary.videoButton = Sprite(screen, "VideoButton");
		summary.videoButton.AddComponent<tk2dButton>();
		summary.notificationObject = Child(screen, "Notification");
		summary.notificationText = Text(summary.notificationObject, "NotificationText").GetComponent<tk2dTextMesh>();
		summary.notificationObject.SetActive(false);
	}

	static GameObject Trigger(GameObject go, Vector3 position, Vector3 size)
	{
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}
}
