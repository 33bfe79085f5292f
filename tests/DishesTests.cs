/*
 * Drives the dish-washing scene with simulated touches and checks the controller's counters, the
 * on-screen texts and what the summary saves through ES2. Each test calls Host.Reset, loads the
 * splash scene and then the dishes scene, and presses through the loadout and tutorial until the
 * round's Begin state. Bowls are swiped from the slot to the sink, scrubbed with back-and-forth
 * strokes and swiped to the station, so Scrub only acts on a bowl already in the sink. EndRound
 * then waits for the End state and reads the summary screen.
 */
using UnityEngine;
using Xunit;

/// <summary>The dish-washing mini-game, RCDishes: a timed round of bowls and its summary.</summary>
public class DishesTests
{
	// World points of the built scene; the camera sits at the origin, one unit per screen pixel.
	static readonly Vector2 Slot = new Vector2(350, -100), Sink = new Vector2(0, -80), Station = new Vector2(-480, -100);

	/// <summary>Loads RCDishes after the splash and starts a round.</summary>
	static DishesController StartRound()
	{
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		Application.LoadLevel(DishesScene.Name);
		EngineHost.RunFrames(2);
		return Begin(DishesController.Instance);
	}

	/// <summary>Closes the loadout and the tutorial and waits out the intro.</summary>
	static DishesController Begin(DishesController dishes)
	{
		dishes.gameObject.SendMessage("OnNextButtonPressed");
		EngineHost.RunSeconds(0.3f);
		dishes.gameObject.SendMessage("OnNextButtonPressed");
		Assert.True(EngineHost.RunUntil(() => dishes.CurrentState is DishesController.Begin, 200));
		return dishes;
	}

	/// <summary>One finger down at the first world point, moved to each next one a frame apiece, lifted at the last.</summary>
	static void Swipe(params Vector2[] points)
	{
		// Touch positions are screen pixels counted from the bottom-left corner, so half the
		// screen size is added to each world point around the centred camera: the sink (0, -80) on
		// an 800 by 600 screen becomes (400, 220).
		Vector2 toScreen = new Vector2(Screen.width / 2f, Screen.height / 2f);
		EngineHost.Touch(0, points[0] + toScreen, TouchPhase.Began);
		EngineHost.Step();
		for (int i = 1; i < points.Length; i++)
		{
			EngineHost.Touch(0, points[i] + toScreen, TouchPhase.Moved);
			EngineHost.Step();
		}
		EngineHost.Touch(0, points[points.Length - 1] + toScreen, TouchPhase.Ended);
		EngineHost.Step();
	}

	/// <summary>The sponge on the bowl in the sink, rubbed sideways: each stroke after the first move takes one dirt off.</summary>
	static void Scrub(int strokes)
	{
		// The array holds the start plus strokes + 1 moves swinging 60 units either way: Scrub(4)
		// gives the sink, then offsets -60, +60, -60, +60, -60, which is six points, five moves
		// and four strokes.
		Vector2[] points = new Vector2[strokes + 2];
		points[0] = Sink;
		for (int i = 1; i < points.Length; i++) points[i] = Sink + new Vector2(i % 2 == 0 ? 60 : -60, 0);
		Swipe(points);
	}

	static void WashBowl()
	{
		// Nine strokes is the 4 + 3 + 2 the first test needs to take a bowl from dirtiness 3 to 0,
		// so the bowl is clean before it is dropped on the station.
		Swipe(Slot, Sink);
		Scrub(9);
		Swipe(Sink, Station);
	}

	static string Text(GameObject go) { return go.GetComponent<tk2dTextMesh>().text; }

	/// <summary>Runs the clock out and lets the summary's bar finish counting.</summary>
	static DishesSummaryScreen EndRound(DishesController dishes)
	{
		Assert.True(EngineHost.RunUntil(() => dishes.CurrentState is DishesController.End, 61 * 30));
		EngineHost.RunSeconds(2f);
		return dishes.summaryScreen.GetComponent<DishesSummaryScreen>();
	}

	[Fact]
	public void ARoundWashesAndStacksBowlsAndTheSummarySavesStarsAndMoney()
	{
		Host.Reset();
		DishesController dishes = StartRound();
		PlateController bowl = dishes.objPlate.GetComponent<PlateController>();

		Swipe(Slot, Sink);
		Assert.True(dishes.bowlInSink);
		Assert.Equal(3, bowl.dirtinessPhase);
		Scrub(4);
		Assert.Equal(2, bowl.dirtinessPhase);
		Scrub(3);
		Assert.Equal(1, bowl.dirtinessPhase);
		Scrub(2);
		Assert.Equal(0, bowl.dirtinessPhase);
		Assert.True(dishes.bowlIsClean);
		Swipe(Sink, Station);
		WashBowl();
		WashBowl();

		Assert.Equal(3, dishes.cleanBowlNum);
		// Three clean bowls score 750, 250 each, while the score text shows the count of bowls
		// rather than the points.
		Assert.Equal(750, dishes.score);
		Assert.Equal("3", Text(dishes.textScore));
		Assert.False(dishes.bowlInSink);
		Assert.Equal(3, System.Array.FindAll(Object.FindObjectsOfType(typeof(tk2dSprite)), s => s.name == "CleanBowl(Clone)").Length);

		DishesSummaryScreen summary = EndRound(dishes);
		Assert.Equal("0:00", Text(dishes.textTime));
		Assert.Equal("750", Text(summary.score1));
		Assert.Equal("3", Text(summary.score2));
		// 750 is above a third of the chapter-one goal of 1500 and earns one star; stars and money
		// are saved under keys ending in player index 0, with money going from 10000 to 10750.
		Assert.Equal(1, summary.totalStars);
		Assert.Equal(1, (int)GameData.Instance.star);
		Assert.Equal(1, GameData.Instance.minigameStarCollected[0]);
		Assert.Equal(10750, (int)GameData.Instance.money);
		Assert.Equal(1, ES2.Load<int>("star0"));
		Assert.Equal(1, ES2.LoadArray<int>("minigameStarCollected0")[0]);
		Assert.Equal(10750, ES2.Load<int>("money0"));

		summary.gameObject.SendMessage("OnNextLevel");
		EngineHost.RunFrames(1);
		Assert.Equal("RCGame", Application.loadedLevelName);
		Assert.Equal(11, LevelData.Instance.level);
		Assert.Equal(10, LevelData.Instance.levelIndex);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ABowlNotFullyScrubbedStaysInTheSink()
	{
		Host.Reset();
		DishesController dishes = StartRound();
		PlateController bowl = dishes.objPlate.GetComponent<PlateController>();
		Swipe(Slot, Sink);
		// Seven strokes (4 + 3) stop at dirtiness 1, so the drop on the station is refused and the
		// bowl sits back at the sink, (0, -80) at depth 200; two more strokes finish it.
		Scrub(7);
		Assert.Equal(1, bowl.dirtinessPhase);

		Swipe(Sink, Station);
		Assert.Equal(0, dishes.cleanBowlNum);
		Assert.True(dishes.bowlInSink);
		Assert.Equal(new Vector3(0, -80, 200), dishes.objPlate.transform.position);

		Scrub(2);
		Swipe(Sink, Station);
		Assert.Equal(1, dishes.cleanBowlNum);
	}

	[Fact]
	public void TheReusedBowlCountsOnlyWhenDroppedOnTheStation()
	{
		Host.Reset();
		DishesController dishes = StartRound();
		WashBowl();
		Swipe(Slot, Sink);
		Scrub(9);

		// A drop 250 units above the sink is off the station and does not count; the next swipe
		// from the sink still moves the bowl and counts it.
		Swipe(Sink, Sink + new Vector2(0, 250));
		Assert.Equal(1, dishes.cleanBowlNum);
		Swipe(Sink, Station);
		Assert.Equal(2, dishes.cleanBowlNum);
	}

	/// <summary>Goal 6 bowls (1,500) in chapter one: a star above a third and above two thirds, the third at the goal.</summary>
	[Theory]
	[InlineData(500, 0, 0, 0)]
	[InlineData(750, 0, 1, 1)]
	[InlineData(1250, 0, 2, 2)]
	[InlineData(1500, 0, 3, 3)]
	[InlineData(750, 3, 1, 3)]
	public void TheSummaryShowsAndSavesTheStarsAndNeverLowersThem(int score, int before, int stars, int saved)
	{
		Host.Reset();
		DishesController dishes = StartRound();
		GameData.Instance.minigameStarCollected[0] = before;
		GameData.Instance.star = before;
		// Setting the score skips washing: 500 is exactly a third of 1500 and earns nothing, 750
		// is above a third, and 1250 is above two thirds (1000).
		dishes.score = score;

		DishesSummaryScreen summary = EndRound(dishes);
		Assert.Equal(stars, summary.totalStars);
		GameObject[] shown = System.Array.FindAll(new[] { summary.star1, summary.star2, summary.star3 }, s => s.transform.localScale.x > 0);
		Assert.Equal(stars, shown.Length);
		// With 3 saved earlier, a one-star round shows 1 but leaves 3 saved; money is saved as
		// 10000 plus the score either way.
		Assert.Equal(saved, ES2.LoadArray<int>("minigameStarCollected0")[0]);
		Assert.Equal(saved, ES2.Load<int>("star0"));
		Assert.Equal(10000 + score, ES2.Load<int>("money0"));
	}

	[Fact]
	public void PauseStopsTheClockAndTouchesAndRestartReloadsTheRound()
	{
		Host.Reset();
		DishesController dishes = StartRound();
		EngineHost.RunSeconds(2f);
		string time = Text(dishes.textTime);
		dishes.gameObject.SendMessage("OnPause");
		EngineHost.RunSeconds(3f);
		Swipe(Slot, Sink);
		Assert.Equal(time, Text(dishes.textTime));
		Assert.True(dishes.pauseScreen.activeSelf);
		Assert.False(dishes.bowlInSink);

		dishes.gameObject.SendMessage("OnResume");
		EngineHost.RunSeconds(2f);
		// Two running seconds, three paused and two after the resume read 0:56, so only four
		// seconds came off the sixty-second clock.
		Assert.Equal("0:56", Text(dishes.textTime));
		Assert.False(dishes.pauseScreen.activeSelf);
		Swipe(Slot, Sink);
		Assert.True(dishes.bowlInSink);

		// Losing application focus pauses the round as well; OnReset then reloads the scene with a
		// new controller in Loadout and time scale back at 1.
		EngineHost.ApplicationFocus(false);
		Assert.True(dishes.gameIsPaused);
		dishes.gameObject.SendMessage("OnReset");
		EngineHost.RunFrames(2);
		DishesController again = DishesController.Instance;
		Assert.NotSame(dishes, again);
		Assert.Equal(1f, Time.timeScale);
		Assert.IsType<DishesController.Loadout>(again.CurrentState);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheSummaryVideoButtonAsksAdsManagerAndRetryPlaysAgain()
	{
		Host.Reset();
		DishesSummaryScreen summary = EndRound(StartRound());
		Assert.False(summary.videoButton.GetComponent<tk2dButton>().enabled);
		summary.gameObject.SendMessage("OnVideoButton");
		Assert.Equal(new[] { "video" }, VideoAds.Requests);
		Assert.True(summary.notificationObject.activeSelf);
		Assert.Equal("Video is\nnot available", summary.notificationText.text);

		// The open popup holds the buttons back until it is closed.
		summary.gameObject.SendMessage("OnRetry");
		EngineHost.RunFrames(1);
		// Assert.True(summary) uses Unity's destroyed-object test: the summary still exists, so
		// the popup held the retry back. After the popup is closed, the retry reloads the scene
		// and the old summary tests false.
		Assert.True(summary);
		summary.gameObject.SendMessage("OnCloseNotif");
		summary.gameObject.SendMessage("OnRetry");
		EngineHost.RunFrames(2);
		Assert.False(summary);

		DishesController dishes = Begin(DishesController.Instance);
		WashBowl();
		Assert.Equal(1, dishes.cleanBowlNum);
		Assert.Empty(EngineHost.Errors);
	}
}
