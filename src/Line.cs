/*
 * Spins one reel column: RollCells moves the first tile to the end, gives it a new symbol, and
 * tweens every tile to its new index. The symbol comes from SlotMachineInspector's step counters,
 * PayData's WinCombination and iconWeight, and SlotMachine.chanceResult for this reel's idx.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Line : MonoBehaviour
{
	public int idx;
	public Tile[] items;
	int y;
	int t;
	int totalSymbols;
	public List<Tile> tlist;

    
    public void RollCells(bool isLinear)
    {
		tlist = new List<Tile> ();
	
		y = 0;
		t = items.Length;
		totalSymbols = PayData.totalSymbols;
		int rng = Random.Range(0,4);
		
		//////////////////////////////////Layout
		
		for (int i = 1; i < items.Length; i++)
        	{
            		tlist.Add(items[i]);
			items[i].idx = y++;
        	}
		for (int i = 0; i < 1 ; i ++)
		{
			tlist.Add(items[i]);
			items[i].idx = y++;
			items[i].MoveTo(t++);
			int winTemp = totalSymbols;
			// Maps PlayStep onto 1..7 to pick a WinCombination row: PlayStep 14 gives 0, becomes
			// 7, and selects row 6.
			int tempPlayStep = (SlotMachineInspector.Instance.PlayStep % 7);
			if(tempPlayStep == 0)
            		tempPlayStep = 7;

            // When PlayStep + WinStep is a multiple of 5 and money is at most 3000, a tile named
            // for this reel's winning entry gets WinIndex; otherwise a matching tile gets a
            // weighted type from iconWeight, and any other tile gets 0 to totalSymbols − 1.
            if (((SlotMachineInspector.Instance.PlayStep + SlotMachineInspector.Instance.WinStep) % 5) == 0 && GameData.Instance.money <= 3000)
			{
				if(items[i].name == ("Tile00" + PayData.WinCombination[tempPlayStep - 1, idx]))
				{
					//set tile to win index
					items[i].SetTileType(SlotMachineInspector.Instance.WinIndex);
				}
				else
				{
					items[i].SetTileType(Random.Range(0, winTemp) % winTemp);
				}
			}
			else 
			{
				if(items[i].name == "Tile00" + PayData.WinCombination[tempPlayStep - 1, idx])
				{
					items[i].SetTileType(PayData.iconWeight[SlotMachine.chanceResult[idx]]);
					Debug.Log(items[i].name + " Set Tile To " + PayData.iconWeight[SlotMachine.chanceResult[idx]]);
				}
				else
				{
					items[i].SetTileType(Random.Range(0, winTemp) % winTemp);
				}
			}
		}
		items=tlist.ToArray();
        for(int i = 0; i < items.Length; i ++)
        {
			items[i].TweenMoveTo(i, isLinear);
        }
    }
}
