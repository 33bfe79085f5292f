using UnityEngine;
using Xunit;

/// <summary>The game's state machine, TFSM, driving a real client of the game as frames pass.</summary>
public class StateMachineTests
{
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>The dish-washing scene, RCDishes, with what DishesController's path reads.</summary>
	static DishesController BuildDishes()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		new GameObject("EasyTouch").AddComponent<EasyTouch>();
		new GameObject("Pause Button").AddComponent<tk2dUIItem>();

		GameObject root = new GameObject("Dishes");
		DishesController dishes = root.AddComponent<DishesController>();
		dishes.objCamera = camera;
		dishes.summaryScreen = Child(root, "SummaryScreen");
		dishes.summaryScreen.AddComponent<DishesSummaryScreen>();
		dishes.summaryScreen.SetActive(false);
		dishes.minigameText = Child(root, "MinigameText");
		dishes.minigameText.AddComponent<tk2dTextMesh>();
		dishes.cleanText = Child(root, "CleanText");
		dishes.cleanText.AddComponent<tk2dTextMesh>();
		dishes.textTime = Child(root, "Time");
		dishes.textTime.AddComponent<tk2dTextMesh>();
		dishes.readyText = Child(root, "Ready");
		dishes.readyText.AddComponent<tk2dSprite>();
		dishes.readyText.transform.localPosition = new Vector3(0, 500, 0);
		dishes.faucetLeft = Child(root, "FaucetLeft");
		dishes.faucetLeft.AddComponent<tk2dSprite>();
		dishes.water = Child(root, "Water");
		dishes.loadout = Child(root, "Loadout");
		dishes.tutorial = Child(root, "Tutorial");
		dishes.tutorial.SetActive(false);
		dishes.nextButton = Child(root, "Next");
		dishes.pauseScreen = Child(root, "Pause");
		dishes.pauseScreen.SetActive(false);
		return dishes;
	}

	[Fact]
	public void DishesControllerRunsFromLoadoutToBegin()
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		DishesController dishes = null;
		EngineHost.SceneLoaded += scene => { if (scene == "RCDishes") dishes = BuildDishes(); };
		Application.LoadLevel("RCDishes");
		EngineHost.RunFrames(2);

		Assert.IsType<DishesController.Loadout>(dishes.CurrentState);
		Assert.False(dishes.water.activeSelf);
		tk2dUIItem pauseButton = GameObject.Find("Pause Button").GetComponent<tk2dUIItem>();
		GameObject gestures = dishes.gestureObj;
		Assert.False(pauseButton.enabled);
		Assert.False(gestures.activeSelf);

		dishes.gameObject.SendMessage("OnNextButtonPressed");
		EngineHost.RunSeconds(0.3f);
		Assert.IsType<DishesController.Tutorial>(dishes.CurrentState);
		Assert.IsType<DishesController.Loadout>(dishes.PreviousState);
		Assert.True(dishes.tutorial.activeSelf);

		dishes.gameObject.SendMessage("OnNextButtonPressed");
		EngineHost.RunSeconds(0.3f);
		Assert.IsType<DishesController.Intro>(dishes.CurrentState);

		// The ready text slides in after a second, then "start" grows and the game begins.
		EngineHost.RunSeconds(1.5f);
		Assert.IsType<DishesController.Intro>(dishes.CurrentState);
		EngineHost.RunSeconds(1.5f);
		Assert.IsType<DishesController.Begin>(dishes.CurrentState);
		Assert.False(dishes.readyText.activeSelf);
		Assert.True(dishes.water.activeSelf);
		Assert.True(pauseButton.enabled);
		Assert.True(gestures.activeSelf);
		Assert.Equal(dishes.faucetLeft.GetComponent<tk2dSprite>().GetSpriteIdByName("tap_1"), dishes.faucetLeft.GetComponent<tk2dSprite>().spriteId);

		EngineHost.RunSeconds(2f);
		Assert.Equal("0:57", dishes.textTime.GetComponent<tk2dTextMesh>().text);
		Assert.Empty(EngineHost.Errors);
	}
}
