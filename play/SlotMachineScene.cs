/*
 * Creates the slot machine scene's objects in code and wires them together. The SlotMachine holds
 * the three Line components, and each Line holds its Tile components. Each bet button points back
 * at the SlotMachine, and so does the Casino inspector. Scenes.Build calls this when RCSlotMachine
 * loads and discards the returned inspector.
 */
using UnityEngine;
using static Scenes;

/// <summary>
/// Builds RCSlotMachine: the slot machine with three lines of seven tiles (Tile001 to Tile007),
/// its three bet buttons, and the inspector with the jackpot animation and the result screen.
/// </summary>
public static class SlotMachineScene
{
	public const string Name = "RCSlotMachine";

	public static SlotMachineInspector Build()
	{
		Scenes.MainCamera();

		GameObject machine = new GameObject("SlotMachine");
		SlotMachine slotMachine = machine.AddComponent<SlotMachine>();
		slotMachine.lines = new Line[3];
		for (int i = 0; i < slotMachine.lines.Length; i++)
		{
			Line line = Child(machine, "Line" + i).AddComponent<Line>();
			// Each line sits one unit further along x than the last, and its idx matches its place
			// in the lines array.
			line.transform.localPosition = new Vector3(i, 0, 0);
			line.idx = i;
			line.items = new Tile[7];
			for (int t = 0; t < line.items.Length; t++)
			{
				// The name is "Tile00" plus t+1, so it reads Tile001 to Tile007 for seven tiles.
				// Each tile sits one unit higher on y than the one before.
				GameObject tile = Child(line.gameObject, "Tile00" + (t + 1));
				tile.transform.localPosition = new Vector3(0, t, 0);
				tile.AddComponent<tk2dSprite>();
				line.items[t] = tile.AddComponent<Tile>();
				line.items[t].idx = t;
			}
			slotMachine.lines[i] = line;
		}

		// There is one button per entry in PayData.betting. For slot 2, for example, the delay is
		// 0.2 and the sprites are bet-button-3-down and bet-button-3-up.
		for (int slot = 0; slot < PayData.betting.Length; slot++)
		{
			GameObject button = Child(machine, "BetButton" + (slot + 1));
			button.AddComponent<tk2dSprite>();
			button.AddComponent<tk2dUIItem>();
			button.AddComponent<tk2dSpriteAnimator>();
			SlotMachineButton bet = button.AddComponent<SlotMachineButton>();
			bet._slotMachine = slotMachine;
			bet.buttonSlot = slot;
			bet.animationDelay = 0.1f * slot;
			bet.onButtonDownSprite = "bet-button-" + (slot + 1) + "-down";
			bet.onButtonUpSprite = "bet-button-" + (slot + 1) + "-up";
		}

		GameObject root = new GameObject("Casino");
		SlotMachineInspector inspector = root.AddComponent<SlotMachineInspector>();
		inspector._slotMachineSystem = slotMachine;
		inspector.Jackpot = Child(root, "Jackpot").AddComponent<tk2dSpriteAnimator>();
		GameObject result = Child(root, "Result");
		inspector.ResultSprite = result.AddComponent<tk2dSprite>();
		inspector.ResultCurrency = Child(result, "Currency").AddComponent<tk2dSprite>();
		inspector.ResultAmount = Child(result, "Amount").AddComponent<tk2dTextMesh>();
		return inspector;
	}
}
