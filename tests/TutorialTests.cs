using System;
using UnityEngine;
using Xunit;

/// <summary>The first day's tutorial in RCGame: each step waits for the player's action, then the day starts.</summary>
public class TutorialTests
{
	/// <summary>A new game from the main menu: through the loading screen into the first day.</summary>
	static TutorialController LoadFirstDay()
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		Application.LoadLevel(MainMenuScene.Name);
		EngineHost.RunFrames(2);
		MainMenuController menu = MainMenuController.Instance;
		menu.gameObject.SendMessage("OnNewGame");
		EngineHost.RunSeconds(0.6f);
		menu.gameObject.SendMessage("OnStartGame");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == GameScene.Name, 200));
		EngineHost.RunFrames(1);
		return TutorialController.Instance;
	}

	/// <summary>The screen point over a world point (the camera shows one unit per pixel, the screen centre at the origin).</summary>
	static Vector2 At(float x, float y)
	{
		return new Vector2(x + Screen.width / 2f, y + Screen.height / 2f);
	}

	static void Tap(float x, float y)
	{
		EngineHost.Touch(0, At(x, y), TouchPhase.Began);
		EngineHost.RunFrames(1);
		EngineHost.Touch(0, At(x, y), TouchPhase.Ended);
		EngineHost.RunFrames(1);
	}

	static void Drag(float fromX, float fromY, float toX, float toY)
	{
		EngineHost.Touch(0, At(fromX, fromY), TouchPhase.Began);
		EngineHost.RunFrames(1);
		for (int i = 1; i <= 4; i++)
		{
			EngineHost.Touch(0, At(fromX + (toX - fromX) * i / 4, fromY + (toY - fromY) * i / 4), TouchPhase.Moved);
			EngineHost.RunFrames(1);
		}
		EngineHost.Touch(0, At(toX, toY), TouchPhase.Ended);
		EngineHost.RunFrames(2);
	}

	static void Step(TutorialController tutorial, Action action, float seconds, Type next)
	{
		action();
		EngineHost.RunSeconds(seconds);
		Assert.IsType(next, tutorial.CurrentState);
	}

	[Fact]
	public void TheTutorialLeadsFromTheFirstCustomerThroughEveryStepToTheDay()
	{
		TutorialController tutorial = LoadFirstDay();
		EngineHost.RunSeconds(1f);
		Assert.IsType<TutorialController.GiveMenu>(tutorial.CurrentState);
		Assert.True(tutorial.chefImage.activeSelf);
		Assert.True(tutorial.tutorialInstructions[0].activeSelf);

		// The menu, then the ramen the customer orders: small bowl, noodle, two beef, shio soup.
		Step(tutorial, () => Tap(0, GameScene.SeatY), 6f, typeof(TutorialController.DragBowl));
		Step(tutorial, () => Drag(-450, -320, 0, -60), 0.5f, typeof(TutorialController.DragNoodle));
		Step(tutorial, () => Drag(-200, -200, 0, -20), 0.5f, typeof(TutorialController.DragBeef));
		Step(tutorial, () => { Drag(-130, -200, 0, -20); EngineHost.RunSeconds(0.5f); Drag(-130, -200, 0, -20); }, 0.5f, typeof(TutorialController.DragSoup));
		Step(tutorial, () => Drag(-50, -320, 0, -20), 0.5f, typeof(TutorialController.DragRamen));
		Step(tutorial, () => Drag(0, -20, 0, GameScene.SeatY), 0.5f, typeof(TutorialController.TapTray));
		Assert.True(tutorial.tutorialInstructions[6].activeSelf);

		// The drink tray, a sake made and served, the finished bowl cleared, a failed bowl
		// trashed, and a touch on the restock hint.
		Step(tutorial, () => GameObject.Find("DrinkTray").SendMessage("OnDrinkButtonPress"), 0.5f, typeof(TutorialController.MakeDrink));
		Step(tutorial, () => Tap(-45, -151), 4.5f, typeof(TutorialController.DragDrink));
		Step(tutorial, () => Drag(-45, -151, 0, GameScene.SeatY), 5.5f, typeof(TutorialController.CleanTable));
		Step(tutorial, () => Tap(0, 120), 0.5f, typeof(TutorialController.TrashRamen));
		Step(tutorial, () => Drag(0, -20, GameScene.TrashCanPosition.x, GameScene.TrashCanPosition.y), 0.5f, typeof(TutorialController.PurchaseStock));
		Step(tutorial, () => Tap(300, 300), 0.5f, typeof(TutorialController.TutorialEnd));
		Assert.False(tutorial.chefImage.activeSelf);
		Assert.All(tutorial.tutorialInstructions, i => Assert.False(i.activeSelf));
		Assert.True(tutorial.bowls[0].collider.enabled);

		// The day's own course starts: into service, with the spawner seating customers.
		EngineHost.RunSeconds(6f);
		Assert.IsType<LevelController.Begin>(LevelController.Instance.CurrentState);
		Assert.False(LevelController.Instance.isTutorial);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(NormalCustomer)));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ATutorialStepWaitsForItsFlag()
	{
		TutorialController tutorial = LoadFirstDay();
		EngineHost.RunSeconds(20f);
		Assert.IsType<TutorialController.GiveMenu>(tutorial.CurrentState);
		Assert.False(tutorial.customerHasOrdered);

		Tap(0, GameScene.SeatY);
		EngineHost.RunSeconds(6f);
		Assert.IsType<TutorialController.DragBowl>(tutorial.CurrentState);

		// The noodle is still locked: dragging it does nothing, and the step stays.
		Drag(-200, -200, 0, -20);
		EngineHost.RunSeconds(5f);
		Assert.IsType<TutorialController.DragBowl>(tutorial.CurrentState);
		Assert.False(tutorial.noodleHasDragged);

		tutorial.bowlHasDragged = true;
		EngineHost.RunSeconds(0.2f);
		Assert.IsType<TutorialController.DragNoodle>(tutorial.CurrentState);
	}
}
