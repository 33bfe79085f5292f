/// <summary>
/// Static reel tables; Line reads totalSymbols, WinCombination (one row per play step, one column
/// per reel) and iconWeight, whose repeats make low types likelier: five 0s, four 1s, three 2s, two
/// 3s.
/// </summary>
public class PayData
{
	public static int totalSymbols = 4;
    public static int[,] table = { { 0, 0, 1 }, { 0, 0, 1 }, { 0, 0, 1 }, { 0, 0, 1 } };
    public static int[] iconWeight = { 0,0,0,0,0,1,1,1,1,2,2,2,3,3 };
    public static int[,] WinCombination = { {4,7,3}, {4,3,2}, {4,6,1}, {4,2,7}, {4,5,6}, {4,1,5}, { 4, 4, 4} };
    public static int[,] line = { { 1, 1, 1 } };
    public static int[] betting = { 1000, 2000, 3000 };
    public static int[,] betPrize = { { 5000, 10000, 15000 }, { 7000, 14000, 21000 }, { 10000, 20000, 30000 }, {5,10,15}};
    public static int[] iconAmount = {1000, 2000, 3000, 1 };
}
