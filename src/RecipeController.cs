using UnityEngine;

/// <summary>
/// Static tables for recipes, ingredients, drinks, prices and per-chapter menus, all indexed by
/// position, so entries that share an index across arrays must stay aligned.
/// </summary>
public class RecipeController : SingletonMonoBehaviour<RecipeController> {
	
	// NUMBER OF INGREDIENTS & RECIPES
	public const int NUMOFINGREDIENTS = 15;
    public const int NUMOFRECIPES = 30;
	public const int NUMOFDRINKS = 7;
	public const int NUMOFCHAPTERS = 7;
	
	// INGREDIENT LIST
	public int[][] ingredientList;
	// RECIPE ARRAY
	// Contains the strings for ramen combo, where each number indicates how much of each ingredient is put into the bowl.
	// Each string has fixed amount of numbers that equal to NUMOFINGREDIENTS
	public string[] ingredientArray;
	public string[] recipeArray;
	public string[] recipeNameArray;
	public string[] drinkNameArray;
	
	public string[] bowlSizeArray;
	public float[] ramenRevenueArray;
	public float[] drinkRevenueArray;
	public int[] ingredientPriceArray;
	
	public int[][] availableRamenArray;
	
	public float[] bowlOffsetY;
	public float[] bowlScale;
	
	/// <summary>
	/// Each initializer fills a separate array and reads none of the others, so their order does
	/// not matter.
	/// </summary>
	private void AwakeSingleton () {
		initializeIngredientList();
		initializeDrinkNameArray();
		initializeIngredientArray();
		initializeRecipeArray();
		initializeRecipeNameArray();
		initializeBowlSizeArray();
		initializeRamenRevenueArray();		
		initializeDrinkRevenueArray();
		initializeIngredientPriceArray();
		initializeAvailableRamenArray();
		initializeBowlOffsetY();		
		initializeBowlScale();
	}
	
	// INITIALIZING **********************************************
	
	private void initializeIngredientList() {
		// One row per chapter.
		ingredientList = new int[NUMOFCHAPTERS][];
		
		ingredientList[0] = new int[] { 0, 1, 5, -1, -1, -1, -1, 0, -1};
		ingredientList[1] = new int[] { 0, 1, 5, 7, -1, -1, 0, 0, -1};
		ingredientList[2] = new int[] { 0, 2, 7, 8, 4, -1, 0, 0, 0};
		ingredientList[3] = new int[] { 0, 2, 5, 8, 4, 6, 0, 0, 0};
		ingredientList[4] = new int[] { 0, 3, 5, 8, 4, 6, 0, 0, 0};
		ingredientList[5] = new int[] { 0, 2, 7, 8, 4, 9, 0, 0, 0};
		ingredientList[6] = new int[] { 0, 1, 5, 7, 11, 10, 0, 0, 0};
	}
	
	private void initializeIngredientArray() {
		// Position here is the digit position in every recipe string; indices 12 to 14 are the
		// three broths.
		ingredientArray = new string[NUMOFINGREDIENTS];
		ingredientArray[0] = "Noodle";
		ingredientArray[1] = "Beef";
		ingredientArray[2] = "Kobe";
		ingredientArray[3] = "Pork";
		ingredientArray[4] = "Nori";
		ingredientArray[5] = "Egg";
		ingredientArray[6] = "Shrimp";
		ingredientArray[7] = "Veggie";
		ingredientArray[8] = "Naruto";
		ingredientArray[9] = "Prawn";
		ingredientArray[10] = "Chicken";
		ingredientArray[11] = "Burger";
		ingredientArray[12] = "Shio";
		ingredientArray[13] = "Shoyu";
		ingredientArray[14] = "Spicy";
	}
	
	/// <summary>
	/// The three broths cost nothing.
	/// </summary>
	private void initializeIngredientPriceArray() {
		ingredientPriceArray = new int[NUMOFINGREDIENTS];
		ingredientPriceArray[0] = 200;
		ingredientPriceArray[1] = 400;
		ingredientPriceArray[2] = 500;
		ingredientPriceArray[3] = 600;
		ingredientPriceArray[4] = 150;
		ingredientPriceArray[5] = 200;
		ingredientPriceArray[6] = 300;
		ingredientPriceArray[7] = 100;
		ingredientPriceArray[8] = 200;
		ingredientPriceArray[9] = 500;
		ingredientPriceArray[10] = 400;
		ingredientPriceArray[11] = 500;
		ingredientPriceArray[12] = 0;
		ingredientPriceArray[13] = 0;
		ingredientPriceArray[14] = 0;
	}
	
	private void initializeRecipeArray() {
		// Digit i is the count of ingredient i; for example index 1, "120000000000100", is one
		// Noodle, two Beef and Shio.
		recipeArray = new string[NUMOFRECIPES];
		// Index 0 is the empty entry: all zeros and no revenue.
		recipeArray[0]  = "000000000000000";	//full ochawan
		recipeArray[1]  = "120000000000100";	//Ganko Beef
		recipeArray[2]  = "100002000000100";	//Ivan Egg
		recipeArray[3]  = "110002000000100";	//Futaba Beef 
		recipeArray[4]  = "100002010000010";	//en Ajitama
		recipeArray[5]  = "110000010000010";	//Dokkan Beef
		recipeArray[6]  = "120001010000010";	//Matador Beef
		recipeArray[7]  = "102000000000100";	//Nagi Golden Chai
		recipeArray[8]  = "102000010000100";	//Fujimaru Kobe
		recipeArray[9]  = "101000012000010";	//Sengoku Jiman
		recipeArray[10]  = "101010011000010";	//Bario Kobe
		recipeArray[11]  = "101010002000001";	//Rashohon Kobe
		recipeArray[12]  = "102020000000001";	//Kikanbo
		recipeArray[13]  = "101001002000100";	//Afuri
		recipeArray[14]  = "101011101000100";	//Kingkong
		recipeArray[15]  = "101001101000010";	//Fuunji
		recipeArray[16]  = "101010101000010";	//Tetsu Kobe
		recipeArray[17]  = "101011100000010";	//Kururi Kobe
		recipeArray[18]  = "100111001000001";	//Inosho Spicy
		recipeArray[19]  = "100111101000001";	//Tetsu Chasu
		recipeArray[20] = "100101101000010";	//Oyaji
		recipeArray[21] = "100110101000010";	//Kururi
		recipeArray[22] = "100111001000100";	//Shio Tonkotsu
		recipeArray[23] = "100210001000100";	//Yukitei Chasu
		recipeArray[24] = "100000000400001";	//Prawn Noodle
		recipeArray[25] = "101000020100001";	//Mee Siam
		recipeArray[26] = "102000020000001";	//Bee Cheng Hiang
		recipeArray[27] = "100000000040010";	//Fusion Fried Chicken
		recipeArray[28] = "100000000022001";	//Spicy Combo
		recipeArray[29] = "100000020002100";	//Burger
	}
	
	/// <summary>
	/// Must stay index-for-index with recipeArray and ramenRevenueArray.
	/// </summary>
	private void initializeRecipeNameArray() {
		recipeNameArray = new string[NUMOFRECIPES];
		recipeNameArray[0]  = "empty";
		recipeNameArray[1]  = "ganko_beef";
		recipeNameArray[2]  = "ivan_egg";
		recipeNameArray[3]  = "futaba_beef";
		recipeNameArray[4]  = "en_ajitama";
		recipeNameArray[5]  = "dokkan_beef";
		recipeNameArray[6]  = "matador_beef";
		recipeNameArray[7]  = "nagi_golden_chai";
		recipeNameArray[8]  = "fujimaru_kobe";
		recipeNameArray[9]  = "sengoku_jiman";
		recipeNameArray[10]  = "bario_kobe";
		recipeNameArray[11]  = "spicy_rashohon_kobe";
		recipeNameArray[12]  = "kikanbo";
		recipeNameArray[13]  = "afuri";
		recipeNameArray[14]  = "kingkong";
		recipeNameArray[15]  = "fuunji";
		recipeNameArray[16]  = "tetsu_kobe";
		recipeNameArray[17]  = "kururi_kobe";
		recipeNameArray[18]  = "spicy_inosho";
		recipeNameArray[19]  = "tetsu_chasu";
		recipeNameArray[20] = "oyaji";
		recipeNameArray[21] = "kururi";
		recipeNameArray[22] = "shio_tonkotsu";
		recipeNameArray[23] = "yukitei_chasu";
		recipeNameArray[24] = "prawn_noodle";
		recipeNameArray[25] = "mee_siam";
		recipeNameArray[26] = "bee_cheng_hiang";
		recipeNameArray[27] = "fusion_fried_chicken";
		recipeNameArray[28] = "spicy_combo";
		recipeNameArray[29] = "burger";
	}
	
	/// <summary>
	/// Index 0 earns nothing, matching the empty recipe.
	/// </summary>
	private void initializeRamenRevenueArray() {
		ramenRevenueArray = new float[NUMOFRECIPES];
		ramenRevenueArray[0]  = 0.0f;
		ramenRevenueArray[1]  = 250.0f;	//Ganko Beef
		ramenRevenueArray[2]  = 200.0f;	//Ivan Egg
		ramenRevenueArray[3]  = 280.0f;	//Futaba Beef 
		ramenRevenueArray[4]  = 230.0f;	//en Ajitama
		ramenRevenueArray[5]  = 280.0f;	//Dokkan Beef
		ramenRevenueArray[6]  = 300.0f;	//Matador Beef
		ramenRevenueArray[7]  = 300.0f;	//Nagi Golden Chai
		ramenRevenueArray[8]  = 350.0f;	//Fujimaru Kobe
		ramenRevenueArray[9]  = 400.0f;	//Sengoku Jiman
		ramenRevenueArray[10]  = 450.0f;	//Bario Kobe
		ramenRevenueArray[11]  = 400.0f;	//Rashohon Kobe
		ramenRevenueArray[12]  = 350.0f;	//Kikanbo
		ramenRevenueArray[13]  = 450.0f;	//Afuri
		ramenRevenueArray[14]  = 600.0f;	//Kingkong
		ramenRevenueArray[15]  = 550.0f;	//Fuunji
		ramenRevenueArray[16]  = 550.0f;	//Tetsu Kobe
		ramenRevenueArray[17]  = 550.0f;	//Kururi Kobe
		ramenRevenueArray[18]  = 550.0f;	//Inosho Spicy
		ramenRevenueArray[19]  = 650.0f;	//Tetsu Chasu
		ramenRevenueArray[20] = 600.0f;	//Oyaji
		ramenRevenueArray[21] = 600.0f;	//Kururi
		ramenRevenueArray[22] = 600.0f;	//Shio Tonkotsu
		ramenRevenueArray[23] = 500.0f;	//Yukitei Chasu
		ramenRevenueArray[24] = 500.0f;	//Prawn Noodle
		ramenRevenueArray[25] = 550.0f;	//Mee Siam
		ramenRevenueArray[26] = 550.0f;	//Bee Cheng Hiang
		ramenRevenueArray[27] = 550.0f;	//Fusion Fried Chicken
		ramenRevenueArray[28] = 600.0f;	//Spicy Combo
		ramenRevenueArray[29] = 650.0f;	//Burger
	}
	
	private void initializeDrinkNameArray() {
		drinkNameArray = new string[NUMOFDRINKS];
		drinkNameArray[0] = "ocha";
		drinkNameArray[1] = "coffee";
		drinkNameArray[2] = "coke";
		drinkNameArray[3] = "sake";
		drinkNameArray[4] = "orange_juice";
		drinkNameArray[5] = "milkshake";
		drinkNameArray[6] = "kakigori";
	}
	
	/// <summary>
	/// Ocha at index 0 earns nothing.
	/// </summary>
	private void initializeDrinkRevenueArray() {
		drinkRevenueArray = new float[NUMOFDRINKS];
		drinkRevenueArray[0] = 0.0f;
		drinkRevenueArray[1] = 100.0f;
		drinkRevenueArray[2] = 100.0f;
		drinkRevenueArray[3] = 150.0f;
		drinkRevenueArray[4] = 150.0f;
		drinkRevenueArray[5] = 220.0f;
		drinkRevenueArray[6] = 250.0f;
	}
	
	private void initializeBowlSizeArray() {
		bowlSizeArray = new string[3];
		
		bowlSizeArray[0] = "small";
		bowlSizeArray[1] = "medium";
		bowlSizeArray[2] = "large";
	}
	
	private void initializeAvailableRamenArray() {
		// Lists recipe indices offered in each chapter; a recipe may appear in more than one
		// chapter.
		availableRamenArray = new int[NUMOFCHAPTERS][];//7
		//do not use 0 - full ochawan idx
		availableRamenArray[0] = new int[] {
			1,		//Ganko Beef
			2,		//Ivan Egg
			3		//Futaba Beef 
			};
		availableRamenArray[1] = new int[] {
			1,		//Ganko Beef
			2,		//Ivan Egg
			3,		//Futaba Beef 
			4,		//en Ajitama
			5,		//Dokkan Beef
			6		//Matador Beef
			};
		availableRamenArray[2] = new int[] {
			7,		//Nagi Golden Chai
			8,		//Fujimaru Kobe
			9,		//Sengoku Jiman
			10,		//Bario Kobe
			11,		//Rashohon Kobe
			12		//Kikanbo
			};
		availableRamenArray[3] = new int[] {
			11,		//Rashohon Kobe
			12,		//Kikanbo
			13,		//Afuri
			14,		//Kingkong
			15,		//Fuunji
			16,		//Tetsu Kobe
			17		//Kururi Kobe

			};
		availableRamenArray[4] = new int[] {
			18,		//Inosho Spicy
			19,		//Tetsu Chasu
			20,		//Oyaji
			21,		//Kururi
			22,		//Shio Tonkotsu
			23		//Yukitei Chasu
			};
		availableRamenArray[5] = new int[] {
			7,		//Nagi Golden Chai
			8,		//Fujimaru Kobe
			9,		//Sengoku Jiman
			10,		//Bario Kobe
			11,		//Rashohon Kobe
			12,		//Kikanbo
			24,		//Prawn Noodle
			25,		//Mee Siam
			26		//Bee Cheng Hiang
			};
		availableRamenArray[6] = new int[] {
			1,		//Ganko Beef
			2,		//Ivan Egg
			3,		//Futaba Beef 
			4,		//en Ajitama
			5,		//Dokkan Beef
			6,		//Matador Beef
			27,		//Fusion Fried Chicken
			28,		//Spicy Combo
			29		//Burger
			};
	}
	
	private void initializeBowlOffsetY() {
		// Per chapter, falls by 2.25 each chapter until chapter 5, then stays at 36.
		bowlOffsetY = new float[NUMOFCHAPTERS];
		bowlOffsetY[0] = 45;
		bowlOffsetY[1] = 42.75f;
		bowlOffsetY[2] = 40.5f;
		bowlOffsetY[3] = 38.25f;
		bowlOffsetY[4] = 36;
		bowlOffsetY[5] = 36;
		bowlOffsetY[6] = 36;
	}
	
	private void initializeBowlScale() {
		// Per chapter, shrinks by 0.0175 each chapter from 0.35 to 0.28, then stays; for example
		// 0.35 - 0.0175 = 0.3325.
		bowlScale = new float[NUMOFCHAPTERS];
		bowlScale[0] = 0.35f;
		bowlScale[1] = 0.3325f;
		bowlScale[2] = 0.315f;
		bowlScale[3] = 0.2975f;
		bowlScale[4] = 0.28f;
		bowlScale[5] = 0.28f;
		bowlScale[6] = 0.28f;
	}
}
