/*
 * Drives the casino scene through its bet buttons and checks money, the payline and the result
 * display after each spin. OpenCasino resets the host and passes through the splash so the shared
 * GameData exists. It then sets the money, loads the slot machine scene and, only once that scene
 * has run, writes WinStep and WinIndex on the inspector, which the tests use to bring on or avoid
 * a forced win. Payline turns the stopped reels into symbol numbers. Each test waits about 1.5
 * seconds after a bet so the reels have stopped before anything is checked.
 */
using UnityEngine;
using Xunit;

/// <summary>The casino, RCSlotMachine: bets, spins, the forced win and prizes.</summary>
public class SlotMachineTests
{
	/// <summary>The slot machine scene after the splash, with the player's money and the inspector's WinStep and WinIndex.</summary>
	static SlotMachineInspector OpenCasino(int money, int winStep, int winIndex)
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		// The money is written before the casino scene loads, so the scene starts with exactly
		// this amount.
		GameData.Instance.money = money;
		Application.LoadLevel(SlotMachineScene.Name);
		EngineHost.RunFrames(2);
		SlotMachineInspector inspector = SlotMachineInspector.Instance;
		inspector.WinStep = winStep;
		inspector.WinIndex = winIndex;
		return inspector;
	}

	static tk2dUIItem BetButton(int slot)
	{
		return GameObject.Find("BetButton" + slot).GetComponent<tk2dUIItem>();
	}

	/// <summary>
	/// Gives one symbol per reel: the type of the tile each line holds at payRow, so the array has
	/// as many entries as machine.lines, three in these tests.
	/// </summary>
	static int[] Payline(SlotMachine machine)
	{
		int[] symbols = new int[machine.lines.Length];
		for (int i = 0; i < symbols.Length; i++) symbols[i] = machine.lines[i].items[machine.payRow].type;
		return symbols;
	}

	[Fact]
	public void ASpinTakesTheBetRollsTheLinesAndPaysAWin()
	{
		SlotMachineInspector inspector = OpenCasino(4000, 4, 0);
		SlotMachine machine = inspector._slotMachineSystem;
		// Bet button 1 costs 1000 here: 4000 drops to 3000, PlayStep goes to 1 and three chance
		// results are rolled, one per reel.
		BetButton(1).SimulateClick();
		Assert.Equal(3000, (int)GameData.Instance.money);
		Assert.Equal(1, inspector.PlayStep);
		Assert.Equal(3, SlotMachine.chanceResult.Length);
		EngineHost.RunFrames(3);
		// A click while the reels still turn is ignored, so the money stays at 3000.
		BetButton(1).SimulateClick();
		Assert.Equal(3000, (int)GameData.Instance.money);

		EngineHost.RunSeconds(1.5f);
		// The first step (with WinStep 4) at 3000 is a forced win of symbol 0: 5000 for the 1000 bet.
		Assert.Equal(new[] { 0, 0, 0 }, Payline(machine));
		Assert.Equal(8000, (int)GameData.Instance.money);
		Assert.Equal("coin-icon", inspector.ResultCurrency.CurrentSpriteName);
		Assert.Equal("5000", inspector.ResultAmount.text);
		Assert.Equal(0.02f, inspector.ResultSprite.transform.localScale.x, 3);
		Assert.True(inspector.Jackpot.Playing);
		Assert.True(GameObject.Find("BetButton3").GetComponent<tk2dSpriteAnimator>().Playing);
		// While the result is shown, a further bet is refused and the 8000 is untouched.
		BetButton(1).SimulateClick();
		Assert.Equal(8000, (int)GameData.Instance.money);

		// A click hides the result, stops the animations and lets the next spin in.
		EngineHost.MouseDown(Vector3.zero);
		EngineHost.RunSeconds(0.3f);
		Assert.Equal(0f, inspector.ResultSprite.transform.localScale.x);
		Assert.False(inspector.Jackpot.Playing);
		BetButton(1).SimulateClick();
		// With the result dismissed, the same 1000 bet goes through again: 8000 becomes 7000.
		Assert.Equal(7000, (int)GameData.Instance.money);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BackReturnsToTheWorldMapThroughTheLoadingScreen()
	{
		SlotMachineInspector inspector = OpenCasino(4000, 0, 0);
		inspector.gameObject.SendMessage("OnBackPressed");
		EngineHost.RunFrames(1);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == WorldMapScene.Name, 300));
	}

	[Fact]
	public void ASpinWithoutTheBetChangesNothing()
	{
		// 2999 is too little to cover bet button 3, so the spin must not start at all.
		SlotMachineInspector inspector = OpenCasino(2999, 0, 0);
		Tile[] line = inspector._slotMachineSystem.lines[0].items;
		Tile first = line[0];
		BetButton(3).SimulateClick();
		EngineHost.RunSeconds(1.5f);

		Assert.Equal(2999, (int)GameData.Instance.money);
		Assert.Equal(0, inspector.PlayStep);
		Assert.Same(first, inspector._slotMachineSystem.lines[0].items[0]);
		Assert.Equal(0f, first.transform.localPosition.y);
	}

	[Fact]
	public void AWinningLinePaysThePrizeInItsCurrency()
	{
		// 3500 minus the 1000 bet leaves 2500, within the 3000 limit, so with WinStep 4 the spin
		// is forced onto WinIndex 3.
		SlotMachineInspector inspector = OpenCasino(3500, 4, 3);
		int diamonds = GameData.Instance.diamond;
		BetButton(1).SimulateClick();
		EngineHost.RunSeconds(1.5f);

		// Symbol 3 pays diamonds: 5 for the 1000 bet, and no money.
		Assert.Equal(diamonds + 5, (int)GameData.Instance.diamond);
		Assert.Equal(2500, (int)GameData.Instance.money);
		Assert.Equal("diamond-icon", inspector.ResultCurrency.CurrentSpriteName);
		Assert.Equal("5", inspector.ResultAmount.text);
	}

	[Theory]
	[InlineData(4, 4000, true)]
	[InlineData(3, 4000, false)]
	[InlineData(4, 4001, false)]
	public void EveryFifthStepIsAForcedWinWhileMoneyIsAtMost3000(int winStep, int money, bool forced)
	{
		// Worked cases: WinStep 4 with 4000 leaves 3000 after the bet, at the limit, so the
		// payline is forced to symbol 2. WinStep 3 is not on the fifth step, and 4001 leaves 3001,
		// so in both of those cases the reels show their rolled symbols instead.
		SlotMachineInspector inspector = OpenCasino(money, winStep, 2);
		BetButton(1).SimulateClick();
		EngineHost.RunSeconds(1.5f);

		int[] expected = new int[3];
		// For an unforced spin, each reel's expected symbol is its chance result mapped through
		// PayData.iconWeight.
		for (int i = 0; i < 3; i++) expected[i] = forced ? 2 : PayData.iconWeight[SlotMachine.chanceResult[i]];
		Assert.Equal(expected, Payline(inspector._slotMachineSystem));
	}
}
