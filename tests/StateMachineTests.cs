/*
 * Walks DishesController through its TFSM states, Loadout then Tutorial then Intro then Begin, by
 * sending OnNextButtonPressed and letting time pass. At each state it checks which objects and
 * controls are switched on. The water, the pause button and the gesture object stay off until
 * Begin.
 */
using UnityEngine;
using Xunit;

/// <summary>The game's state machine, TFSM, driving a real client of the game as frames pass.</summary>
public class StateMachineTests
{
	[Fact]
	public void DishesControllerRunsFromLoadoutToBegin()
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		Application.LoadLevel(DishesScene.Name);
		EngineHost.RunFrames(2);
		DishesController dishes = DishesController.Instance;

		Assert.IsType<DishesController.Loadout>(dishes.CurrentState);
		Assert.False(dishes.water.activeSelf);
		tk2dUIItem pauseButton = GameObject.Find("Pause Button").GetComponent<tk2dUIItem>();
		GameObject gestures = dishes.gestureObj;
		Assert.False(pauseButton.enabled);
		Assert.False(gestures.activeSelf);

		dishes.gameObject.SendMessage("OnNextButtonPressed");
		EngineHost.RunSeconds(0.3f);
		Assert.IsType<DishesController.Tutorial>(dishes.CurrentState);
		// PreviousState records the state left behind, here Loadout.
		Assert.IsType<DishesController.Loadout>(dishes.PreviousState);
		Assert.True(dishes.tutorial.activeSelf);

		dishes.gameObject.SendMessage("OnNextButtonPressed");
		EngineHost.RunSeconds(0.3f);
		Assert.IsType<DishesController.Intro>(dishes.CurrentState);

		// The ready text slides in after a second, then "start" grows and the game begins.
		EngineHost.RunSeconds(1.5f);
		// At 1.5 seconds into Intro the state has not changed yet; by 3 seconds it has reached
		// Begin.
		Assert.IsType<DishesController.Intro>(dishes.CurrentState);
		EngineHost.RunSeconds(1.5f);
		Assert.IsType<DishesController.Begin>(dishes.CurrentState);
		Assert.False(dishes.readyText.activeSelf);
		Assert.True(dishes.water.activeSelf);
		Assert.True(pauseButton.enabled);
		Assert.True(gestures.activeSelf);
		// In Begin the left faucet shows the tap_1 sprite.
		Assert.Equal(dishes.faucetLeft.GetComponent<tk2dSprite>().GetSpriteIdByName("tap_1"), dishes.faucetLeft.GetComponent<tk2dSprite>().spriteId);

		EngineHost.RunSeconds(2f);
		Assert.Equal("0:57", dishes.textTime.GetComponent<tk2dTextMesh>().text);
		Assert.Empty(EngineHost.Errors);
	}
}
