/*
 * Holds the current run's level state and per-chapter tuning tables as a singleton, read through
 * LevelData.Instance by the loadout and pause screens. AwakeSingleton fills the tables through
 * InitializeArrays. LoadoutController then reads chapter, level and levelIndex to build its title
 * and profit goal. PauseScreenController reads isCompetition and writes TargetScene before loading
 * the loading scene. Nothing here checks chapter or levelIndex, so callers must keep them inside
 * the table bounds.
 */
using UnityEngine;

public class LevelData : SingletonMonoBehaviour<LevelData> {
	/// <summary>
	/// One value per chapter, indexed by chapter number. It is sized from
	/// RecipeController.NUMOFCHAPTERS, which is 7, matching the seven assignments below.
	/// </summary>
	public float[] singleBarLength;
	/// <summary>
	/// Profit goal per level, stored as consecutive blocks of 20 entries with one block per
	/// chapter, and read at levelIndex.
	/// </summary>
	public int[] levelProfitRequirement;
	
	/// <summary>
	/// Zero-based: LoadoutController shows chapter + 1, so chapter 0 appears as chapter 1.
	/// </summary>
	public int chapter;
	/// <summary>
	/// Shown as it is in the loadout title, unlike chapter.
	/// </summary>
	public int level;
	/// <summary>
	/// Direct index into levelProfitRequirement, valid from 0 to 139. For example, 25 lands in the
	/// second block and reads 4500.
	/// </summary>
	public int levelIndex;
	public int numGameover;
	/// <summary>
	/// When true, leaving from the pause screen returns to the main menu rather than the world map.
	/// </summary>
	public bool isCompetition;
	public bool goToLevelShop;
	
	/// <summary>
	/// Name of the scene to reach, set by the pause screen just before it loads RCLoadingScreen.
	/// </summary>
	public string TargetScene;

	public string previousLevel;
	
	/// <summary>
	/// Fills the tables when the singleton wakes; anything reading singleBarLength or
	/// levelProfitRequirement before this finds them null.
	/// </summary>
	private void AwakeSingleton(){
		InitializeArrays();
	}
	
	private void InitializeArrays(){
		// The seven writes below assume NUMOFCHAPTERS is at least 7. A smaller value throws
		// IndexOutOfRangeException, and a larger one leaves the extra chapters at 0.
		singleBarLength = new float[RecipeController.NUMOFCHAPTERS];
		
		singleBarLength[0] = 33.35f;
		singleBarLength[1] = 33.35f;
		singleBarLength[2] = 25;
		singleBarLength[3] = 25;
		singleBarLength[4] = 20;
		singleBarLength[5] = 20;
		singleBarLength[6] = 20;
		
		// 140 entries at seven chapters, and each block below fills exactly 20 slots, so changing
		// the chapter count means adding or removing a whole block.
		levelProfitRequirement = new int[20*RecipeController.NUMOFCHAPTERS];
		
		//easy mode
		levelProfitRequirement[0] = 1000; //1 
		// Within every block the goals rise entry by entry, so a later level in the same block
		// never asks for less profit than an earlier one.
		levelProfitRequirement[1] = 1500; //2
		levelProfitRequirement[2] = 2000; //3
		levelProfitRequirement[3] = 2500; //4
		levelProfitRequirement[4] = 3000; //5
		levelProfitRequirement[5] = 3500; //6
		levelProfitRequirement[6] = 4000; //7
		levelProfitRequirement[7] = 4500; //8
		levelProfitRequirement[8] = 5000; //9
		levelProfitRequirement[9] = 5500; //10
		levelProfitRequirement[10] = 6000; //11
		levelProfitRequirement[11] = 6500; //12
		levelProfitRequirement[12] = 7000; //13
		levelProfitRequirement[13] = 7500; //14
		levelProfitRequirement[14] = 8000; //15
		levelProfitRequirement[15] = 8500; //16
		levelProfitRequirement[16] = 9000; //17
		levelProfitRequirement[17] = 9500; //18
		levelProfitRequirement[18] = 10000; //19
		levelProfitRequirement[19] = 11000; //20
		
		
		//normal mode
		levelProfitRequirement[20] = 2000;//1
		levelProfitRequirement[21] = 2500;//2
		levelProfitRequirement[22] = 3000;//3
		levelProfitRequirement[23] = 3500;//4
		levelProfitRequirement[24] = 4000;//5
		levelProfitRequirement[25] = 4500;//6
		levelProfitRequirement[26] = 5000;//7
		levelProfitRequirement[27] = 5500;//8
		levelProfitRequirement[28] = 6000;//9
		levelProfitRequirement[29] = 6500;//10
		levelProfitRequirement[30] = 7000;//11
		levelProfitRequirement[31] = 7500;//12
		levelProfitRequirement[32] = 8000;//13
		levelProfitRequirement[33] = 8500;//14
		levelProfitRequirement[34] = 9000;//15
		levelProfitRequirement[35] = 9500;//16
		levelProfitRequirement[36] = 14000;//17
		levelProfitRequirement[37] = 16000;//18
		levelProfitRequirement[38] = 18000;//19
		levelProfitRequirement[39] = 20000;//20
		
		//hard mode
		levelProfitRequirement[40] = 4000;//1
		levelProfitRequirement[41] = 4500;//2
		levelProfitRequirement[42] = 5000;//3
		levelProfitRequirement[43] = 5500;//4
		levelProfitRequirement[44] = 6500;//5
		levelProfitRequirement[45] = 7000;//6
		levelProfitRequirement[46] = 8000;//7
		levelProfitRequirement[47] = 8500;//8
		levelProfitRequirement[48] = 9500;//9
		levelProfitRequirement[49] = 10500;//10
		levelProfitRequirement[50] = 11500;//11
		levelProfitRequirement[51] = 12500;//12
		levelProfitRequirement[52] = 13500;//13
		levelProfitRequirement[53] = 14500;//14
		levelProfitRequirement[54] = 16000;//15
		levelProfitRequirement[55] = 20000;//16
		levelProfitRequirement[56] = 25000;//17
		levelProfitRequirement[57] = 30000;//18
		levelProfitRequirement[58] = 34000;//19
		levelProfitRequirement[59] = 38000;//20
		
		//brutal
		levelProfitRequirement[60] = 6000;
		levelProfitRequirement[61] = 7000;
		levelProfitRequirement[62] = 8000;
		levelProfitRequirement[63] = 9000;
		levelProfitRequirement[64] = 10000;
		levelProfitRequirement[65] = 11000;
		levelProfitRequirement[66] = 12000;
		levelProfitRequirement[67] = 13000;
		levelProfitRequirement[68] = 14000;
		levelProfitRequirement[69] = 15000;
		levelProfitRequirement[70] = 16000;
		levelProfitRequirement[71] = 17000;
		levelProfitRequirement[72] = 20000;
		levelProfitRequirement[73] = 24000;
		levelProfitRequirement[74] = 28000;
		levelProfitRequirement[75] = 32000;
		levelProfitRequirement[76] = 36000;
		levelProfitRequirement[77] = 38000;
		levelProfitRequirement[78] = 40000;
		levelProfitRequirement[79] = 42000;
		
		//chapter 5
		levelProfitRequirement[80] = 8000;
		// The last three blocks, indices 80 to 139, hold identical values.
		levelProfitRequirement[81] = 10000;
		levelProfitRequirement[82] = 12000;
		levelProfitRequirement[83] = 14000;
		levelProfitRequirement[84] = 16000;
		levelProfitRequirement[85] = 18000;
		levelProfitRequirement[86] = 19000;
		levelProfitRequirement[87] = 20000;
		levelProfitRequirement[88] = 22000;
		levelProfitRequirement[89] = 25000;
		levelProfitRequirement[90] = 28000;
		levelProfitRequirement[91] = 33000;
		levelProfitRequirement[92] = 35000;
		levelProfitRequirement[93] = 37000;
		levelProfitRequirement[94] = 38000;
		levelProfitRequirement[95] = 40000;
		levelProfitRequirement[96] = 41000;
		levelProfitRequirement[97] = 42000;
		levelProfitRequirement[98] = 43000;
		levelProfitRequirement[99] = 44000;
		
		//chapter 6
		levelProfitRequirement[100] = 8000;
		levelProfitRequirement[101] = 10000;
		levelProfitRequirement[102] = 12000;
		levelProfitRequirement[103] = 14000;
		levelProfitRequirement[104] = 16000;
		levelProfitRequirement[105] = 18000;
		levelProfitRequirement[106] = 19000;
		levelProfitRequirement[107] = 20000;
		levelProfitRequirement[108] = 22000;
		levelProfitRequirement[109] = 25000;
		levelProfitRequirement[110] = 28000;
		levelProfitRequirement[111] = 33000;
		levelProfitRequirement[112] = 35000;
		levelProfitRequirement[113] = 37000;
		levelProfitRequirement[114] = 38000;
		levelProfitRequirement[115] = 40000;
		levelProfitRequirement[116] = 41000;
		levelProfitRequirement[117] = 42000;
		levelProfitRequirement[118] = 43000;
		levelProfitRequirement[119] = 44000;
		
		//chapter 7
		levelProfitRequirement[120] = 8000;
		levelProfitRequirement[121] = 10000;
		levelProfitRequirement[122] = 12000;
		levelProfitRequirement[123] = 14000;
		levelProfitRequirement[124] = 16000;
		levelProfitRequirement[125] = 18000;
		levelProfitRequirement[126] = 19000;
		levelProfitRequirement[127] = 20000;
		levelProfitRequirement[128] = 22000;
		levelProfitRequirement[129] = 25000;
		levelProfitRequirement[130] = 28000;
		levelProfitRequirement[131] = 33000;
		levelProfitRequirement[132] = 35000;
		levelProfitRequirement[133] = 37000;
		levelProfitRequirement[134] = 38000;
		levelProfitRequirement[135] = 40000;
		levelProfitRequirement[136] = 41000;
		levelProfitRequirement[137] = 42000;
		levelProfitRequirement[138] = 43000;
		levelProfitRequirement[139] = 44000;
		
		// Reset here so every initialisation starts outside competition mode.
		isCompetition = false;
	}
}
