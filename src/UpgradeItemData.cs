/*
 * Builds an in-memory catalogue of upgrade rows for seven chapters when the component starts, and
 * offers a lookup over it. Start first fills the ingredient and drink name and description arrays
 * and the per-chapter ingredient index table. InitializeItemDetails then reads those arrays to
 * label 428 rows: ingredient, drink and localized type-2 groups of four steps each.
 * InitializeCelebrity then appends seven rows with 99 as the fourth argument. All rows go into the
 * shared items list, which GetItemByCategoryAndId scans from the front, returning the first match
 * or a new placeholder built from -1 values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity calls Start on this component, and Start does all the building below, so the items list
/// and every name array are only populated after that callback has run; code that reaches this
/// object earlier sees whatever the fields held before.
/// </summary>
public class UpgradeItemData : SingletonMonoBehaviour<UpgradeItemData> {

	/// <summary>
	/// Sizes IngredientName, and initializeIngredientItemName fills all 15 slots, 0 to 14. Every
	/// non-negative value stored in the id positions of IngredientList must stay inside that range,
	/// or the name lookups throw IndexOutOfRangeException.
	/// </summary>
	public const int NUMOFINGREDIENTS = 15;
	/// <summary>
	/// Sizes DrinkName to seven, but the initializer assigns only slots 0 to 5, so slot 6 stays
	/// null. The drink groups in InitializeItemDetails use ids 0 to 5 only, reaching id 5 from
	/// chapter index 3 onward.
	/// </summary>
	public const int NUMOFDRINKS = 7;
	/// <summary>
	/// Sizes the outer IngredientList array. InitializeItemDetails builds rows for chapter indices
	/// 0 to 6, and InitializeCelebrity adds one row for each of the same seven indices, so both
	/// depend on this count staying at least seven.
	/// </summary>
	public const int NUMOFCHAPTERS = 7;
	
	/// <summary>
	/// Each of these static tables has four entries, the same count as the four description
	/// strings. The profit and time values equal the percentages and seconds typed into
	/// IngredientDesc and DrinkDesc, but those strings are literals, so editing a number here
	/// doesn't change the displayed text.
	/// </summary>
	public static int[] DrinkUpgradeProfit = new int[]{10,15,25,40};
	/// <summary>
	/// Being static, these values are shared by every instance and can be read without going
	/// through the singleton or waiting for Start.
	/// </summary>
	public static int[] DrinkUpgradeQuantity = new int[]{3,4,5,6};
	/// <summary>
	/// Seconds fall from 4.0 to 1.0 over the four entries; the same figures appear as the Stock
	/// Time line of each DrinkDesc string.
	/// </summary>
	public static float[] DrinkTime = new float[]{4.0f,3.0f,2.0f,1.0f};
	
	/// <summary>
	/// Like the drink tables, these are static four-entry arrays, initialized when the class is
	/// first used, so they are available before Start fills the instance arrays below.
	/// </summary>
	public static int[] IngredientUpgradeQuantity = new int[]{8,10,12,16};
	/// <summary>
	/// Holds the same 10, 15, 25 and 40 as DrinkUpgradeProfit; these are the percentages written
	/// into IngredientDesc entries 0 to 3.
	/// </summary>
	public static int[] IngredientUpgradeProfit = new int[]{10,15,25,40};
	/// <summary>
	/// Holds the same 4.0 to 1.0 seconds as DrinkTime, matching the Stock Time line in
	/// IngredientDesc.
	/// </summary>
	public static float[] IngredientTime = new float[]{4.0f,3.0f,2.0f,1.0f};
	
	/// <summary>
	/// Rows are stored in insertion order: chapter index 0 to 6, and within each chapter the
	/// ingredient, drink and type-2 groups, each group holding steps 0 to 3. The seven celebrity
	/// rows come last. Start assigns a new list here, so anything the field held earlier, such as
	/// serialized inspector entries, is dropped.
	/// </summary>
	public List<UpgradeItemDetails> items;
	
	/// <summary>
	/// Public, but initializeIngredientItemName replaces it in Start, so inspector values don't
	/// survive. Rows never index it by their own id; they go through IngredientList first.
	/// </summary>
	public string[] IngredientName;
	/// <summary>
	/// Four strings, one per upgrade step, are shared by every ingredient in every chapter. The row
	/// for step n always takes entry n.
	/// </summary>
	public string[] IngredientDesc;
	
	/// <summary>
	/// Unlike ingredients, drinks are indexed directly by the drink id. Drink id 3 is therefore
	/// always Orange Juice, whatever chapter the row belongs to.
	/// </summary>
	public string[] DrinkName;
	/// <summary>
	/// Four step strings are shared by all drinks. Their stock lines read +1 to +4, where the
	/// IngredientDesc strings read +2 to +8.
	/// </summary>
	public string[] DrinkDesc;
	
	/// <summary>
	/// Holds one row per chapter index. Positions 0 to 5 of a row map an ingredient id within that
	/// chapter to a slot of IngredientName, and hold -1 where the chapter has no ingredient with
	/// that id.
	/// </summary>
	private int[][] IngredientList;

	/// <summary>
	/// Because the field is public and serialized on a MonoBehaviour, a value set on the component
	/// in the Unity inspector replaces this 0.5 initializer.
	/// </summary>
	public float CelebrityUpgradeTime = 0.5f;
	
	/// <summary>
	/// Unity runs this once when the component starts. The five table initializers must come before
	/// InitializeItemDetails, because it indexes IngredientName, IngredientList, DrinkName,
	/// IngredientDesc and DrinkDesc while adding rows; if it ran first, it would throw a
	/// NullReferenceException on the first ingredient row.
	/// </summary>
	void Start()
	{
		// Recreating the list first means that a second call to Start rebuilds the catalogue
		// instead of appending a duplicate set of 435 rows behind the first.
		items = new List<UpgradeItemDetails>();
		
		initializeIngredientItemName();
		initializeIngredientItemDesc();
		initializeDrinkItemName();
		initializeDrinkItemDesc();
		// None of these five calls reads another one's output, so their order among themselves
		// doesn't matter. All five just have to finish before the row building starts.
		initializeIngredientList();
		
		// Builds the 428 chapter rows. Their names are resolved now and passed into each row, so
		// later changes to the name arrays don't rename rows that already exist.
		InitializeItemDetails();
		// The celebrity rows are appended after every item row. A lookup that matches one of them
		// therefore walks past all 428 item rows first.
		InitializeCelebrity();
	}
	
	/// <summary>
	/// Fills all 15 slots. IngredientList refers to these slot numbers rather than to names, so
	/// inserting a name in the middle would shift every later slot and relabel each row whose list
	/// entry points past it.
	/// </summary>
	private void initializeIngredientItemName()
	{
		// A new array is allocated on each call, replacing anything that was set through the
		// public field.
		IngredientName = new string[NUMOFINGREDIENTS];
		IngredientName[0] = "Noodle";
		IngredientName[1] = "Beef";
		IngredientName[2] = "Kobe";
		IngredientName[3] = "Pork";
		IngredientName[4] = "Nori";
		IngredientName[5] = "Egg";
		IngredientName[6] = "Shrimp";
		IngredientName[7] = "Veggie";
		IngredientName[8] = "Naruto";
		IngredientName[9] = "Prawn";
		IngredientName[10] = "Chicken";
		IngredientName[11] = "Burger";
		IngredientName[12] = "Shio";
		IngredientName[13] = "Shoyu";
		// Slot 14 is the last one NUMOFINGREDIENTS allows; assigning slot 15 would throw
		// IndexOutOfRangeException.
		IngredientName[14] = "Spicy";
	}
	
	/// <summary>
	/// Sized with a literal 4 rather than a constant. The ingredient rows index it with their step,
	/// 0 to 3, and never go past entry 3.
	/// </summary>
	private void initializeIngredientItemDesc()
	{
		IngredientDesc = new string[4];
		// Step 0 text. Its 10% and 4s match entry 0 of IngredientUpgradeProfit and IngredientTime.
		IngredientDesc[0] = "Increase Profit   10%\nIncrease Stock   +2\nStock Time          4s";
		IngredientDesc[1] = "Increase Profit   15%\nIncrease Stock   +4\nStock Time          3s";
		IngredientDesc[2] = "Increase Profit   25%\nIncrease Stock   +6\nStock Time          2s";
		// Step 3 text, used for the Level 4 row of every ingredient group in every chapter.
		IngredientDesc[3] = "Increase Profit   40%\nIncrease Stock   +8\nStock Time          1s";
	}
	
	
	/// <summary>
	/// Same layout and the same profit and time figures as the ingredient strings; only the stock
	/// increase differs.
	/// </summary>
	private void initializeDrinkItemDesc()
	{
		// Four entries, indexed by step in every drink row, just as the ingredient rows index
		// IngredientDesc.
		DrinkDesc = new string[4];
		DrinkDesc[0] = "Increase Profit   10%\nIncrease Stock   +1\nStock Time          4s";
		DrinkDesc[1] = "Increase Profit   15%\nIncrease Stock   +2\nStock Time          3s";
		DrinkDesc[2] = "Increase Profit   25%\nIncrease Stock   +3\nStock Time          2s";
		// Entry 3's 40% and 1s mirror the last entries of DrinkUpgradeProfit and DrinkTime.
		DrinkDesc[3] = "Increase Profit   40%\nIncrease Stock   +4\nStock Time          1s";
	}
	
	/// <summary>
	/// Assigns six of the seven slots, leaving DrinkName[6] null. Chapter index 0 uses drinks 0 to
	/// 2, index 1 adds id 3, index 2 adds id 4, and indices 3 to 6 add id 5.
	/// </summary>
	private void initializeDrinkItemName()
	{
		DrinkName = new string[NUMOFDRINKS];
		DrinkName[0] = "Coffee";
		DrinkName[1] = "Coke";
		DrinkName[2] = "Sake";
		DrinkName[3] = "Orange Juice";
		DrinkName[4] = "Milkshake";
		// Slot 5 first appears in rows from chapter index 3 onward, where six drink groups are
		// built.
		DrinkName[5] = "Kakigori";
		
	}
	
	
	/// <summary>
	/// In each row, positions 0 to 5 hold the IngredientName slot for ingredient id 0, 1, 2 and so
	/// on. A row for chapter index c must have a non-negative entry for every ingredient id that
	/// InitializeItemDetails builds in chapter c. Example: the row for index 0 starts 0, 1, 5, -1,
	/// so only ids 0 to 2 can be named. Positions 6 to 8 are not read by the lookups in this class.
	/// </summary>
	private void initializeIngredientList()
	{
		// Allocates only the outer array. Each inner row is assigned separately, and a chapter
		// left unassigned would make its ingredient name lookups throw NullReferenceException.
		IngredientList = new int[NUMOFCHAPTERS][];
		//chapter1
		IngredientList[0] = new int[]{0,1,5,-1,-1,-1,-1,0,-1};
		//chapter2
		IngredientList[1] = new int[]{0,1,5,7,-1,-1,0,0,-1};
		//chapter3
		IngredientList[2] = new int[]{0,2,7,8,4,-1,0,0,0};
		//chapter4
		IngredientList[3] = new int[]{0,2,5,8,4,6,0,0,0};
		//chapter5
		IngredientList[4] = new int[]{0,3,5,8,4,6,0,0,0};
		//chapter6
		IngredientList[5] = new int[]{0,2,7,8,4,9,0,0,0};
		//chapter7
		IngredientList[6] = new int[]{0,1,5,7,11,10,0,0,0};
	}
	
	/// <summary>
	/// Replaces DrinkName with a new array holding the same six drink names that
	/// initializeDrinkItemName writes, again leaving slot 6 null.
	/// </summary>
	private void initializeCelebrityName()
	{
		// Allocating afresh means any array reference taken from DrinkName earlier keeps pointing
		// at the old array.
		DrinkName = new string[NUMOFDRINKS];
		DrinkName[0] = "Coffee";
		DrinkName[1] = "Coke";
		DrinkName[2] = "Sake";
		DrinkName[3] = "Orange Juice";
		DrinkName[4] = "Milkshake";
		DrinkName[5] = "Kakigori";
		
	}
	
	/// <summary>
	/// Returns the first row in items whose itemID, itemCategory, itemChapter and itemType all
	/// equal the arguments. The parameter order is chapter, cat, type, id, with type before id,
	/// which differs from the order in which InitializeItemDetails passes its id and type values. A
	/// call made before Start has filled items sees none of the catalogue.
	/// </summary>
	public UpgradeItemDetails GetItemByCategoryAndId(int chapter, int cat, int type, int id)
	{
		// This is a linear scan, so a lookup that matches nothing touches every one of the 435
		// rows, and with duplicate keys the earlier-added row wins. On a miss the method falls
		// through to a new placeholder with -1 in its four leading arguments, 0 in the next two
		// and empty strings. That placeholder is not added to items, so callers must inspect the
		// returned values rather than test for null.
		for(int i = 0 ; i < items.Count ; i++)
		{
			// All four keys must match. Because && short-circuits, a mismatch on itemID skips the
			// other three comparisons for that row.
			if(items[i].itemID == id && items[i].itemCategory == cat && items[i].itemChapter == chapter && items[i].itemType == type)
			{
				return items[i];
			}
		}
		
		//shouldnt reach here
		return new UpgradeItemDetails(-1,-1,-1,-1,0,0,string.Empty, string.Empty);
	}

	/// <summary>
	/// Appends one row per chapter index from 0 to 6. Each row puts 99 in the fourth argument,
	/// where item rows pass their type of 0, 1 or 2, so no celebrity row shares a full key with an
	/// item row. The chapter number in the text is the index plus one: index 0 reads Chapter 1.
	/// </summary>
	public void InitializeCelebrity()
	{
		// The fifth argument stays 0 on all seven celebrity rows. The sixth grows 1, 3, 6, 10, 15,
		// 20, 25 from chapter index 0 to 6, and each rise is one more than the previous rise.
		items.Add(new UpgradeItemDetails(0,0,0,99,0,1,"Celebrity Upgrade","Unlock Celebrity for Chapter "+(1)));		
		items.Add(new UpgradeItemDetails(1,0,0,99,0,3,"Celebrity Upgrade","Unlock Celebrity for Chapter "+(2)));		
		items.Add(new UpgradeItemDetails(2,0,0,99,0,6,"Celebrity Upgrade","Unlock Celebrity for Chapter "+(3)));		
		items.Add(new UpgradeItemDetails(3,0,0,99,0,10,"Celebrity Upgrade","Unlock Celebrity for Chapter "+(4)));		
		// Index 4 reads Chapter 5. The parenthesised number is evaluated before being appended to
		// the text, so it appears as a digit.
		items.Add(new UpgradeItemDetails(4,0,0,99,0,15,"Celebrity Upgrade","Unlock Celebrity for Chapter "+(5)));
		items.Add(new UpgradeItemDetails(5,0,0,99,0,20,"Celebrity Upgrade","Unlock Celebrity for Chapter "+(6)));		
		// Index 6 produces Chapter 7, the highest chapter that NUMOFCHAPTERS allows.
		items.Add(new UpgradeItemDetails(6,0,0,99,0,25,"Celebrity Upgrade","Unlock Celebrity for Chapter "+(7)));		
	}
	
	/// <summary>
	/// Adds rows in groups of four, one per step from 0 to 3. Each call passes chapter, step, id
	/// and type in that order, then two numbers, a name and a description. Type 0 rows are
	/// ingredients named through IngredientList, type 1 rows are drinks named straight from
	/// DrinkName, and type 2 rows are localized. The locals are reused from group to group, so each
	/// group depends on the assignments just above it.
	/// </summary>
	public void InitializeItemDetails()
	{
		// Holds a zero-based chapter index: 0 here corresponds to the IngredientList row commented
		// chapter1, and the type-2 keys below embed this index, not the one-based number.
		int chapter = 0;
		
		// Declared without a value; every group assigns it before its first use, which the
		// compiler requires for locals.
		int id;
		int type = 0;
		
		//ingredients	
		id = 0;
		// The name resolves in two steps: IngredientList[0][0] is 0, and IngredientName[0] is
		// Noodle, giving Noodle Level 1. In most rows the fifth argument is nonzero for steps 0 to
		// 2 and 0 at step 3, where the sixth becomes nonzero. Here that is 1000, 2000 and 3000,
		// then 0 with 1.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1000,0, IngredientName[IngredientList[chapter][id]] +" Level 1" , IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,2000,0, IngredientName[IngredientList[chapter][id]]+" Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,3000,0, IngredientName[IngredientList[chapter][id]]+" Level 3",IngredientDesc[2]));
		// Step 3 takes IngredientDesc[3], the 40% and 1s text, like every ingredient Level 4 row.
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,1, IngredientName[IngredientList[chapter][id]]+" Level 4",IngredientDesc[3]));
		
		id = 1;
		// IngredientList[0][1] is 1, so this group is named Beef; its fifth arguments double those
		// of the Noodle group.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2000,0, IngredientName[IngredientList[chapter][id]]+" Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4000,0, IngredientName[IngredientList[chapter][id]]+" Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6000,0, IngredientName[IngredientList[chapter][id]]+" Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, IngredientName[IngredientList[chapter][id]]+" Level 4",IngredientDesc[3]));
		
		id = 2;
		// IngredientList[0][2] is 5, giving Egg. Ids 3 and above hold -1 in this chapter's row, so
		// adding a group for them here would index IngredientName at -1 and throw.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1000,0, IngredientName[IngredientList[chapter][id]]+" Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,2500,0, IngredientName[IngredientList[chapter][id]]+" Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5000,0, IngredientName[IngredientList[chapter][id]]+" Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, IngredientName[IngredientList[chapter][id]]+" Level 4",IngredientDesc[3]));
		
		//drinks
		type = 1;
		
		// Drink names bypass IngredientList, so id 0 is Coffee in every chapter.
		id = 0;
		// Steps 0 to 2 climb 500, 1000 and 1500, and step 3 passes 0 and 2, following the same
		// fifth-then-sixth pattern as the ingredients.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,500,0, DrinkName[id]+" Level 1" , DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,1000,0, DrinkName[id]+" Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,1500,0, DrinkName[id]+" Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, DrinkName[id]+" Level 4",DrinkDesc[3]));
		
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,700,0, DrinkName[id]+" Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,1200,0, DrinkName[id]+" Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,1700,0, DrinkName[id]+" Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, DrinkName[id]+" Level 4",DrinkDesc[3]));
		
		// Chapter index 0 stops at drink id 2, Sake. Coke and Sake, ids 1 and 2, use the same
		// structure with higher values.
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1000,0, DrinkName[id]+" Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,1500,0, DrinkName[id]+" Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,2000,0, DrinkName[id]+" Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, DrinkName[id]+" Level 4",DrinkDesc[3]));
	
		// Type 2 rows get their name and description from Localization.Get instead of the arrays
		// above. The name key is item_ plus chapter, id and step joined by underscores. The
		// description key is desc_ plus id and step, with no chapter, so every chapter shares one
		// description per id and step. The strings are fetched once, here, in whatever language is
		// loaded at that moment.
		type = 2;
		id = 0;
		// With chapter 0, id 0 and step 0, the keys are item_0_0_0 and desc_0_0. The step part of
		// each key is typed as a literal suffix that matches the step argument.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,8000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,10000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,14000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		// Step 3 keys end in _3; for example item_0_0_3 pairs with desc_0_3.
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 1;
		// From this id on, the name keys write the chapter as the literal 0 rather than reading
		// chapter. The result is the same, item_0_1_0 here, only because chapter is 0; these lines
		// copied into another chapter would still produce item_0 keys.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, Localization.Get("item_0_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, Localization.Get("item_0_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,12000,0, Localization.Get("item_0_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, Localization.Get("item_0_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 2;
		// Id 2 builds item_0_2_0 up to item_0_2_3, with descriptions desc_2_0 to desc_2_3, shared
		// with id 2 in every later chapter.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,7000,0, Localization.Get("item_0_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,12000,0, Localization.Get("item_0_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,17000,0, Localization.Get("item_0_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, Localization.Get("item_0_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, Localization.Get("item_0_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, Localization.Get("item_0_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,10000,0, Localization.Get("item_0_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, Localization.Get("item_0_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		// Every chapter builds exactly five type-2 groups, ids 0 to 4, while the ingredient and
		// drink group counts grow from three to six.
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, Localization.Get("item_0_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, Localization.Get("item_0_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,10000,0, Localization.Get("item_0_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,1, Localization.Get("item_0_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		
		// Chapter index 1 has one more ingredient group and one more drink group than index 0:
		// four of each.
		chapter = 1;
		//ingredients	
		type = 0;
		id = 0;
		// IngredientList[1] starts 0, 1, 5, 7, so groups 0 to 3 read Noodle, Beef, Egg and Veggie.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 1;
		// Beef again, through IngredientList[1][1] = 1; a group's name depends only on its
		// chapter's table row, so the same ingredient can reappear at the same id.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		// Id 3 maps through IngredientList[1][3] = 7, Veggie. The same id in chapter index 0 would
		// hit -1.
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,2000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		
		type = 1;
		id = 0;
		// Drink values restart per chapter: Coffee here steps 1000, 2000, 3000, against 500, 1000,
		// 1500 at index 0.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1000,0, DrinkName[id] + " Level 1" ,DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,2000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,3000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1200,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,1500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,2000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1200,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,1700,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,2200,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, DrinkName[id] + " Level 4",DrinkDesc[3]));
		// Drink id 3, Orange Juice, first appears at chapter index 1, which matches the four drink
		// groups built here.
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1500,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,2500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,3500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, DrinkName[id] + " Level 4",DrinkDesc[3]));
		
		// From here on the name keys read chapter, so this block produces item_1 keys. For
		// example, id 3 at step 2 gives item_1_3_2 and desc_3_2.
		type = 2;
		id = 0;
		// Id 0 step 0 here gives item_1_0_0 but reuses desc_0_0 from chapter index 0, since
		// description keys ignore the chapter.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,15000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,20000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,25000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		// The sixth argument at step 3 is 6 for this group, compared with 2 for the same id at
		// chapter index 0.
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,7000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,12000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,17000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,8000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,13000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,18000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,7000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,9000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,12000,3, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,7000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,9000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,12000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		
		
		// Chapter index 2 builds five ingredient groups and five drink groups, the first chapter
		// whose drinks reach id 4.
		chapter = 2;
		type = 0;
		id = 0;
		// IngredientList[2] begins 0, 2, 7, 8, 4, so this chapter's ingredients in id order are
		// Noodle, Kobe, Veggie, Naruto and Nori.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 1;
		// Id 1 maps to slot 2, Kobe, where the two earlier chapter indices used Beef for the same
		// id.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,7500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,4500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		// Id 4 maps through IngredientList[2][4] = 4, Nori. The id and the slot are equal here,
		// but in general they differ; id 2 in this chapter maps to slot 7.
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,2, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		
		type = 1;
		id = 0;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1500,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1700,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1500,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,4500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, DrinkName[id] + " Level 4",DrinkDesc[3]));
		// Drink id 4, Milkshake, first appears here at chapter index 2.
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, DrinkName[id] + " Level 4",DrinkDesc[3]));
		
		// The type-2 keys here begin item_2. For example, id 4 at step 3 gives item_2_4_3 and
		// desc_4_3.
		type = 2;
		id = 0;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,17000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,25000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,30000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		// The step 3 sixth argument for id 0 rises with each chapter index: 2 at index 0, 6 at
		// index 1, 8 here.
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,8, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,9000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,14000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,19000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,9000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,14000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,19000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,9000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,11000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,14000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,9000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,11000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,14000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		
		// From chapter index 3 on, each chapter has six ingredient groups and six drink groups,
		// using all six id positions of its IngredientList row. The IngredientList comment labels
		// this row chapter4.
		chapter = 3;
		type = 0;
		id = 0;
		// IngredientList[3] is 0, 2, 5, 8, 4, 6, which gives Noodle, Kobe, Egg, Naruto, Nori and
		// Shrimp.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,6000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,8000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,4500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,3, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		// Id 5 reads IngredientList[3][5] = 6, Shrimp. Chapter indices 0 to 2 hold -1 in that
		// position, which is why they stop at fewer groups.
		id = 5;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		
		type = 1;
		id = 0;
		// Coffee's step 0 value keeps rising by chapter index: 500, 1000, 1500, now 2000.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2200,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,1700,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2500,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2500,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,3500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5500,2, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, DrinkName[id] + " Level 4",DrinkDesc[3]));
		// Drink id 5, Kakigori, is the last assigned DrinkName slot. A group using id 6 would
		// concatenate the null slot and get a name of just the Level suffix.
		id = 5;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,7000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, DrinkName[id] + " Level 4",DrinkDesc[3]));
		
		// The type-2 keys here begin item_3. For example, id 0 at step 0 gives item_3_0_0 while
		// reusing desc_0_0.
		type = 2;
		id = 0;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,20000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,30000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,35000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		// The sixth argument at step 3 reaches 10 for id 0 at this chapter index.
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,10, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,11000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,16000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,21000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,10000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,15000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,20000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,11000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,13000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,16000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,11000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,13000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,16000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,7, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		
		// Chapter index 4 keeps the six-and-six layout but uses a different ingredient row.
		chapter = 4;
		type = 0;
		id = 0;
		// IngredientList[4] is 0, 3, 5, 8, 4, 6: Noodle, Pork, Egg, Naruto, Nori and Shrimp.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,6000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 1;
		// Id 1 maps to slot 3, Pork. Chapter index 4 is the only IngredientList row that points at
		// slot 3.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,8, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,4, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 5;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		
		type = 1;
		id = 0;
		// Drink groups again cover ids 0 to 5, named Coffee through Kakigori straight from
		// DrinkName.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2500,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,8500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,2000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,7500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,7500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,4500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 5;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,6000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,8000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, DrinkName[id] + " Level 4",DrinkDesc[3]));
		
		// The type-2 keys here begin item_4. Id 0 at step 3 gives item_4_0_3 and pairs with the
		// shared desc_0_3.
		type = 2;
		id = 0;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,25000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,35000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,40000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		// The step 3 sixth argument for id 0 is 15 here, up from 10 at chapter index 3.
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,15, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,13000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,18000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,23000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,11000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,16000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,21000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,13000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,15000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,18000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,8, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,13000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,15000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,18000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,9, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		
		// Chapter index 5 uses IngredientList[5], which is 0, 2, 7, 8, 4, 9.
		chapter = 5;
		
		type = 0;
		id = 0;
		// Noodle stays at id 0 in every chapter because position 0 of every IngredientList row is
		// 0.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,6000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,8000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,10, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,5, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 5;
		// Id 5 maps through IngredientList[5][5] = 9, Prawn, where chapter indices 3 and 4 had
		// Shrimp.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,6500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,8500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,10500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,8, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		
		type = 1;
		id = 0;
		// Six drink groups again, ids 0 to 5; their names are identical to chapter index 4 because
		// DrinkName ignores the chapter.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,7500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,6500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,7, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,3000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,8500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,6500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,8500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,7, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 5;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,4, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,12000,6, DrinkName[id] + " Level 4",DrinkDesc[3]));
		
		// The type-2 keys here begin item_5. For example, id 2 at step 1 gives item_5_2_1 and
		// desc_2_1.
		type = 2;
		id = 0;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,30000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,40000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,45000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,18, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,15000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,20000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,25000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,7, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,13000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,18000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,23000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,7, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,15000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,17000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,21000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,10, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,15000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,17000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,21000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,11, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		
		// Chapter index 6 is the last one and uses IngredientList[6], which is 0, 1, 5, 7, 11, 10.
		chapter = 6;
		type = 0;
		id = 0;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,8000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,7, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 1;
		// Id 1 maps to slot 1, Beef, returning to the first two chapters' choice for this id.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,12, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4500,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,5500,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,6500,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,6000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,6, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 4;
		// Id 4 maps to slot 11, Burger, and id 5 below maps to slot 10, Chicken, so here the id
		// order doesn't follow the slot order.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,6000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,8000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,10000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,10, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		id = 5;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, IngredientName[IngredientList[chapter][id]] + " Level 1",IngredientDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, IngredientName[IngredientList[chapter][id]] + " Level 2",IngredientDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,0, IngredientName[IngredientList[chapter][id]] + " Level 3",IngredientDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,10, IngredientName[IngredientList[chapter][id]] + " Level 4",IngredientDesc[3]));
		
		type = 1;
		id = 0;
		// Drink groups cover ids 0 to 5 once more; Coffee's step 0 value has risen to 4000 by this
		// chapter index.
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,6500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,8500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,7, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,10500,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,8, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,4000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,6500,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,9000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,7, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,7000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,10000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,8, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,5000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,8000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,10000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,8, DrinkName[id] + " Level 4",DrinkDesc[3]));
		id = 5;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,6000,0, DrinkName[id] + " Level 1",DrinkDesc[0]));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,9000,0, DrinkName[id] + " Level 2",DrinkDesc[1]));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,12000,0, DrinkName[id] + " Level 3",DrinkDesc[2]));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,8, DrinkName[id] + " Level 4",DrinkDesc[3]));
		
		// The type-2 keys here begin item_6, the highest chapter part any key takes.
		type = 2;
		id = 0;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,35000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,45000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,50000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		// The step 3 sixth argument for id 0 is 20, the largest sixth argument passed in this
		// method.
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,20, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 1;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,17000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,22000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,27000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,10, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 2;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,15000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,20000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,25000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,10, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 3;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,17000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,20000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,23000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,12, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
		id = 4;
		items.Add(new UpgradeItemDetails(chapter,0,id,type,17000,0, Localization.Get("item_"+(chapter)+"_" + id + "_0") ,Localization.Get("desc_" + id + "_0")));
		items.Add(new UpgradeItemDetails(chapter,1,id,type,20000,0, Localization.Get("item_"+(chapter)+"_" + id + "_1") ,Localization.Get("desc_" + id + "_1")));
		items.Add(new UpgradeItemDetails(chapter,2,id,type,22000,0, Localization.Get("item_"+(chapter)+"_" + id + "_2") ,Localization.Get("desc_" + id + "_2")));
		// This is the last item row. After it the method returns, and Start appends the seven
		// celebrity rows behind the 428 built here.
		items.Add(new UpgradeItemDetails(chapter,3,id,type,0,13, Localization.Get("item_"+(chapter)+"_" + id + "_3") ,Localization.Get("desc_" + id + "_3")));
	}
}
