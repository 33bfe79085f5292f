using System.Collections;
using com.ootii.Messages;
using UnityEngine;

/// <summary>
/// The slot machine: a spin takes the bet of its button's slot, rolls the lines and pays a
/// payline of three equal symbols PayData.betPrize for that symbol and bet.
/// </summary>
public class SlotMachine : MonoBehaviour
{
	public static int[] chanceResult;

	public Line[] lines;
	/// <summary>
	/// The payline is the middle of a line's seven tiles, where Tile004 rests (the last row of
	/// PayData.WinCombination).
	/// </summary>
	public int payRow = 3;
	public float rollTime = 0.05f;

	// The fourth symbol's prizes (5, 10, 15) are diamonds, the others' are money.
	private const int DIAMOND_SYMBOL = 3;
	private bool isInputAllowed = true;

	public void DoSpin(int slot)
	{
		if(!isInputAllowed || (int)GameData.Instance.money < PayData.betting[slot]) {
			return;
		}
		isInputAllowed = false;
		GameData.Instance.AddMoney(-PayData.betting[slot]);
		SlotMachineInspector.Instance.PlayStep++;
		chanceResult = new int[lines.Length];
		for(int i = 0; i < lines.Length; i++) {
			chanceResult[i] = Random.Range(0, PayData.iconWeight.Length);
		}
		StartCoroutine(Spin(slot));
	}

	public void allowInput()
	{
		isInputAllowed = true;
	}

	/// <summary>
	/// Line i rolls 14 + 3i times, so the lines stop one after another, and each spin brings the
	/// tiles PayData.WinCombination names for the next play step onto the payline.
	/// </summary>
	IEnumerator Spin(int slot)
	{
		int lastRoll = 14 + 3 * (lines.Length - 1);
		for(int roll = 1; roll <= lastRoll; roll++) {
			for(int i = 0; i < lines.Length; i++) {
				int rolls = 14 + 3 * i;
				if(roll <= rolls) {
					lines[i].RollCells(roll < rolls);
				}
			}
			yield return new WaitForSeconds(rollTime);
		}

		int symbol = lines[0].items[payRow].type;
		for(int i = 1; i < lines.Length; i++) {
			if(lines[i].items[payRow].type != symbol) {
				allowInput();
				yield break;
			}
		}

		int prize = PayData.betPrize[symbol, slot];
		string currency;
		if(symbol == DIAMOND_SYMBOL) {
			GameData.Instance.AddDiamond(prize);
			currency = "diamond-icon";
		}
		else {
			GameData.Instance.AddMoney(prize);
			currency = "coin-icon";
		}
		// Input stays blocked until the inspector hides the result.
		MessageDispatcher.SendMessage(this, "SlotMatched", "Play", 0f);
		MessageDispatcher.SendMessage(this, "Result", new string[] { currency, prize.ToString() }, 0f);
	}
}
