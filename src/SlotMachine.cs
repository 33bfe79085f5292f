using UnityEngine;

public class SlotMachine : MonoBehaviour
{
	public static int[] chanceResult;

	public void DoSpin(int slot)
	{
	}

	public void allowInput()
	{
	}
}
